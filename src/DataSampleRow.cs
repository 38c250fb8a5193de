/*
 * Keeps one report row as two lists matched by position, a header list and a value list, which the
 * aggregation visitor fills for one sample.
 */
namespace FendaVia.Em2s.Reporting;

using System.Collections.ObjectModel;

sealed class DataSampleRow
{
    readonly Collection<string>
        rowHeaders,
        rowData;

    public DataSampleRow()
    {
        rowHeaders = new Collection<string>();
        rowData = new Collection<string>();
    }

    public ReadOnlyCollection<string> RowHeaders => rowHeaders.ToReadOnlyCollection();

    public ReadOnlyCollection<string> RowData => rowData.ToReadOnlyCollection();

    public string this[string key]
    {
        get
        {
            var index = rowHeaders.IndexOf(key);
            // An unknown header yields null.
            return (index >= 0) ? RowData[index] : default;
        }
    }

    public void Add(string header, string data)
    {
        // A repeated header is dropped along with its value, so the first value stays and both
        // lists keep the same length.
        if (!rowHeaders.Contains(header))
        {
            rowHeaders.Add(header);
            rowData.Add(data);
        }
    }
}
