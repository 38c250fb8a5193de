using System.Collections.ObjectModel;

namespace FendaVia.Em2s.Reporting;

/// <summary>
/// Represents a report group persistence.
/// </summary>
public interface IReportTimeSeriesGroupPersistence
{
    /// <summary>
    /// Gets the time series.
    /// </summary>
    ReadOnlyCollection<IReportTimeSeriesPersistence> TimeSeries { get; }
}
