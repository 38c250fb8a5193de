namespace FendaVia.Em2s.Reporting.TimeSeries;

/// <summary>
/// Defines the different output formats for the time series reports.
/// </summary>
public enum SpreadsheetTimeSeriesReportFormat
{
    /// <summary>
    /// Default format written when a report is saved.
    /// </summary>
    Excel,
    CSV,
    LibreOffice,
    PDF
}
