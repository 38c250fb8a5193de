using System;

namespace FendaVia.Em2s.Reporting;

using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

/// <summary>
/// Represents a single report column
/// </summary>
public sealed class ReportColumn
{
    readonly string header;
    readonly Collection<string> values;

    public ReportColumn(string header)
    {
        ValidationHelper.IsNotNull(header, nameof(header));

        this.header = header;
        values = new Collection<string>();
    }

    public ReportColumn(string header, IReadOnlyList<string> values)
    {
        ValidationHelper.IsNotNull(header, nameof(header));

        this.header = header;
        this.values = new Collection<string>(values.ToList());
    }

    /// <summary>
    /// Gets the report column's values
    /// </summary>
    public Collection<string> Values => values;

    /// <summary>
    /// Gets the report column's header
    /// </summary>
    public string Header => header;

    /// <summary>
    /// Merges the specified <see cref="ReportColumn"/> instances based on the header.
    /// </summary>
    internal static ReadOnlyCollection<ReportColumn> Merge(IReadOnlyList<IReadOnlyList<ReportColumn>> data)
    {
        // Every inner list must be non-empty, because First() throws otherwise, and all its
        // columns are assumed to hold as many values as the first one. Columns whose header parses
        // as a date are keyed by header, so a repeated timestamp within one list throws.
        var partialData =
            data.Select
            (d => new
            {
                ColumnCount = d.First().values.Count,
                FixedText = d.Where(c => !IsDateTime(c.header)).ToList(),
                TimeSeriesData = d.Where(c => IsDateTime(c.header)).ToDictionary(c => c.header, c => c.Values)
            })
            .ToList();

        // find all unique timestamps, in time order
        var headers = partialData
            .SelectMany(i => i.TimeSeriesData.Select(c => c.Key))
            .Distinct()
            .OrderBy(c => DateTime.Parse(c, null, System.Globalization.DateTimeStyles.AdjustToUniversal))
            .ToList();

        var result = new ReportModel();

        // add fixed text data first
        foreach (var reportItem in partialData)
        {
            foreach (var reportData in reportItem.FixedText)
            {
                result.AddData(reportData.header, reportData.values);
            }
        }

        // go through all the time intervals and add the missing ones for each sensor with empty values
        foreach (var header in headers)
        {
            var values = new List<string>();

            foreach (var reportItem in partialData)
            {
                // timestamp has associated value
                if (reportItem.TimeSeriesData.TryGetValue(header, out var partialDataValues))
                {
                    values.AddRange(partialDataValues);
                }
                // timestamp does not have an associated value, add empty for all values with that timestamp
                else
                {
                    // Padding with ColumnCount blanks keeps each list's block at a fixed offset.
                    // For example, with lists of 2 and 3 rows, a timestamp missing from the first
                    // list becomes two blanks followed by the second list's three values, five
                    // cells in all.
                    values.AddRange(Enumerable.Repeat(string.Empty, reportItem.ColumnCount).ToArray());
                }
            }

            result.AddData(header, values);
        }

        return result.Data;
    }

    /// <summary>
    /// Parsing uses the current culture, so whether a header counts as a timestamp can change with
    /// the culture.
    /// </summary>
    static bool IsDateTime(string value) => DateTime.TryParse(value, out _);
}
