using System;
using System.Collections.ObjectModel;

namespace FendaVia.Em2s.Reporting.TimeSeries;

/// <summary>
/// Time series report data criteria.
/// </summary>
public class TimeSeriesReportDataCriteria
{
    private readonly FiniteIntervalTime intervalTime;
    private readonly ReportTimeSeries timeSeries;
    private readonly Collection<DateTime> timestamps;

    /// <summary>
    /// Initializes a new instance of the <see cref="TimeSeriesReportDataCriteria"/> class.
    /// </summary>
    /// <param name="timeSeries">The time series for which the data are required.</param>
    /// <param name="intervalTime">The time interval associate with fetched data.</param>
    public TimeSeriesReportDataCriteria(ReportTimeSeries timeSeries, FiniteIntervalTime intervalTime)
    {
        // Both arguments are required. The time series and interval are fixed for the life of the
        // criteria.
        ValidationHelper.IsNotNull(timeSeries);
        ValidationHelper.IsNotNull(intervalTime);

        this.timeSeries = timeSeries;
        this.intervalTime = intervalTime;

        // The collection is created empty and handed out as mutable, so callers may add timestamps
        // after construction. No timestamp is ever null, since DateTime is a value type.
        timestamps = new Collection<DateTime>();
    }

    /// <summary>
    /// Gets the interval time.
    /// </summary>
    public FiniteIntervalTime IntervalTime => intervalTime;

    /// <summary>
    /// Gets the time series.
    /// </summary>
    public ReportTimeSeries TimeSeries => timeSeries;

    /// <summary>
    /// Gets the timestamps.
    /// </summary>
    public Collection<DateTime> Timestamps => timestamps;
}
