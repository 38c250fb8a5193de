using System;

namespace FendaVia.Em2s.Reporting.TimeSeries;

/// <summary>
/// Time series report data buffer.
/// </summary>
public class TimeSeriesReportDataBuffer
{
    private readonly TimeSpan timeSpan;

    /// <summary>
    /// Initializes a new instance of the <see cref="TimeSeriesReportDataBuffer"/> class.
    /// </summary>
    /// <param name="timeSpan">The buffer time interval in which the time series data can be included in the generated report.</param>
    /// <exception cref="ArgumentOutOfRangeException">value is less than 0.</exception>
    public TimeSeriesReportDataBuffer(TimeSpan timeSpan)
    {
        // Zero is allowed and means no widening. Negative spans throw, so a buffer can never
        // shrink the requested interval.
        ValidationHelper.IsGreaterOrEqualThan(timeSpan, TimeSpan.Zero, null);

        this.timeSpan = timeSpan;
    }

    /// <summary>
    /// Gets the buffer time interval in which the time series data can be included in the generated report.
    /// </summary>
    public TimeSpan TimeSpan => timeSpan;
}
