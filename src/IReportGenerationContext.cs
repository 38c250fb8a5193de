using System;
using System.Collections.ObjectModel;

namespace FendaVia.Em2s.Reporting;

/// <summary>
/// Represents a report generation context.
/// </summary>
public interface IReportGenerationContext : IServiceProvider
{
    /// <summary>
    /// Gets the interval time.
    /// </summary>
    FiniteIntervalTime IntervalTime { get; }

    /// <summary>
    /// Gets the time zone.
    /// </summary>
    TimeZoneInfo TimeZone { get; }

    /// <summary>
    /// Gets the options.
    /// </summary>
    ReadOnlyCollection<ReportGenerationOptionsParameter> Parameters { get; }
}
