/*
 * Exposes a stored report time series: its identifier, display mode and optional display unit.
 */
using System;
using FendaVia.Em2s.Reporting.TimeSeries;

namespace FendaVia.Em2s.Reporting;

public interface IReportTimeSeriesPersistence
{
    ReportTimeSeriesDisplayMode DisplayMode { get; }
    Guid Id { get; }
    Guid? DisplayUnitId { get; }
}
