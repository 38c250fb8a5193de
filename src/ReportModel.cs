namespace FendaVia.Em2s.Reporting;

using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

/// <summary>
/// Keeps data columns both in insertion order and in a header lookup. Header columns live in a
/// separate list with no lookup.
/// </summary>
public sealed class ReportModel
{
    readonly Collection<ReportColumn> data;
    readonly Dictionary<string, ReportColumn> dataWithHeaders;
    readonly Collection<ReportColumn> headers;

    /// <summary>
    /// Initializes a new instance of the ReportModel class.
    /// </summary>
    public ReportModel()
    {
        data = new Collection<ReportColumn>();
        headers = new Collection<ReportColumn>();
        dataWithHeaders = new Dictionary<string, ReportColumn>();
    }

    /// <summary>
    /// Gets the column's data.
    /// </summary>
    public ReadOnlyCollection<ReportColumn> Data => data.ToReadOnlyCollection();

    /// <summary>
    /// Gets the column's header.
    /// </summary>
    public ReadOnlyCollection<ReportColumn> Header => headers.ToReadOnlyCollection();

    /// <summary>
    /// Add data as strings to <see cref="Data"/> with a header.
    /// </summary>
    /// <param name="header"> Denotes the header to be added for the data.</param>
    /// <param name="data"> Data to be added to <see cref="Data"/> as a collection of strings.</param>
    public void AddData(string header, string data) => AddData(header, new[] { data });

    /// <summary>
    /// Add data as a sequence of strings to <see cref="Data"/> with a header.
    /// </summary>
    /// <param name="header"> Denotes the header to be added for the data.</param>
    /// <param name="data"> Data to be added to <see cref="Data"/>.</param>
    public void AddData(string header, IEnumerable<string> data)
    {
        // Check if the header already exist, and if it doesn't, add it to the data
        if (!dataWithHeaders.ContainsKey(header))
        {
            ReportColumn newEntry = new ReportColumn(header);
            this.data.Add(newEntry);
            dataWithHeaders.Add(header, newEntry);
        }

        // Add the new data to the existing column
        dataWithHeaders[header].Values.AddRange(data);
    }

    /// <summary>
    /// Gets data with an associated header from <see cref="Data"/> and returns it as a <see cref="Collection{T}"/> of strings.
    /// </summary>
    /// <param name="header"> Denotes the header for the required data.</param>
    /// <returns> The <see cref="Collection{T}"/> matching the defined header.</returns>
    public Collection<string> GetData(string header)
    {
        if (!dataWithHeaders.ContainsKey(header))
        {
            throw new KeyNotFoundException();
        }

        return data.Single(h => h.Header == header).Values;
    }

    /// <summary>
    /// Add data as a string to <see cref="Header"/> with a header.
    /// </summary>
    /// <param name="header"> Denotes the header for teh data.</param>
    /// <param name="data"> Data to be added to <see cref="Header"/></param>
    public void AddHeader(string header, string data)
    {
        // Header columns are found by a linear scan, and SingleOrDefault throws if duplicates were
        // added through AddHeadersRange.
        var column = headers.SingleOrDefault(h => h.Header == header);
        if (column == null)
        {
            column = new ReportColumn(header);
            headers.Add(column);
        }

        column.Values.Add(data);
    }

    /// <summary>
    /// Gets header with an associated header as a <see cref="Collection{T}"/> of strings.
    /// </summary>
    /// <returns> The <see cref="Collection{T}"/> matching the defined header.</returns>
    /// <exception cref="KeyNotFoundException"></exception>
    public Collection<string> GetHeader(string header)
    {
        var item = headers.SingleOrDefault(h => h.Header == header);

        if (item == null)
        {
            throw new KeyNotFoundException();
        }

        return item.Values;
    }

    /// <summary>
    /// Add a range of report columns to data.
    /// </summary>
    /// <param name="data"> Collection of report columns.</param>
    public void AddDataRange(Collection<ReportColumn> data)
    {
        // Columns are added without merging, and the dictionary Add throws on a header that
        // already exists before that column reaches the ordered list. Columns processed before the
        // throw stay in both.
        foreach (var column in data)
        {
            var key = column.Header;

            dataWithHeaders.Add(key, column);
            this.data.Add(column);
        }
    }

    /// <summary>
    /// Add a range of report columns to header.
    /// </summary>
    /// <param name="data"> Collection of report columns.</param>
    public void AddHeadersRange(Collection<ReportColumn> data) => headers.AddRange(data);
}
