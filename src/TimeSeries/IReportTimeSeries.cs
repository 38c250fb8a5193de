/*
 * Describes a time series as shown in a report: its text metadata, unit, optional display unit and
 * entity.
 */
using System;

namespace FendaVia.Em2s.Reporting.TimeSeries;

public interface IReportTimeSeries
{
    string Description { get; }
    string Mnemonic { get; }
    string Name { get; }
    string Path { get; }
    string Quantity { get; }
    string Source { get; }
    string Unit { get; }
    Guid? DisplayUnitId { get; }
    ReportTimeSeriesEntity Entity { get; }
}
