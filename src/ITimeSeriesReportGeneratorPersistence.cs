/*
 * Exposes stored generator settings: the series groups, the before and after data buffers, and the
 * spreadsheet template with its default output format.
 */
using System.Collections.Generic;
using FendaVia.Em2s.Reporting.TimeSeries;

namespace FendaVia.Em2s.Reporting;

public interface ITimeSeriesReportGeneratorPersistence
{
    TimeSeriesReportDataBuffer DataBufferAfter { get; }
    TimeSeriesReportDataBuffer DataBufferBefore { get; }
    IReadOnlyCollection<IReportTimeSeriesGroupPersistence> Groups { get; }
    SpreadsheetTimeSeriesReportFormat SpreadsheetDefaultOutputFormat { get; }
    SpreadSheetTemplate SpreadsheetTemplate { get; }
}
