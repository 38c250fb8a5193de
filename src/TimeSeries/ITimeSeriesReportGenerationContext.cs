/*
 * Gives a template its generation inputs: the generator, a finite interval, the time zone, the
 * parameters, and service lookup through IServiceProvider.
 */
using System;
using System.Collections.ObjectModel;

namespace FendaVia.Em2s.Reporting.TimeSeries;

public interface ITimeSeriesReportGenerationContext : IServiceProvider
{
    TimeSeriesReportGenerator Generator { get; }

    FiniteIntervalTime IntervalTime { get; }
    
    TimeZoneInfo TimeZone { get; }

    ReadOnlyCollection<ReportGenerationOptionsParameter> Parameters { get; }
}
