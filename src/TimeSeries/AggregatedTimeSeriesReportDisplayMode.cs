namespace FendaVia.Em2s.Reporting.TimeSeries;

using System;
using System.Globalization;

/// <summary>
/// Display mode that aggregates samples with one method over a recurring period.
/// </summary>
public class AggregatedTimeSeriesReportDisplayMode : ReportTimeSeriesDisplayMode
{
    readonly AggregationMethod method;
    readonly RecurringPeriod period;

    /// <summary>
    /// Initializes a new instance of the <see cref="AggregatedTimeSeriesReportDisplayMode"/> class.
    /// </summary>
    /// <param name="method"> aggregation method.</param>
    /// <param name="period"> aggregation period. </param>
    public AggregatedTimeSeriesReportDisplayMode(AggregationMethod method, RecurringPeriod period)
    {
        ValidationHelper.IsNotNull(method, nameof(method));
        ValidationHelper.IsNotNull(period, nameof(period));

        // Defaults to TimeSpan.MaxValue, so out of the box no gap between samples counts as too
        // long.
        MaximumGap = TimeSpan.MaxValue;

        this.method = method;
        this.period = period;
    }

    /// <summary>
    /// Gets the display name for the time series report display mode.
    /// </summary>
    public override LocalizableString DisplayName => LocalizableString.FromFormat(CultureInfo.CurrentCulture, ReportingUIResources.AggregatedTimeSeriesReportDisplayMode, method.DisplayName, period.DisplayName);

    /// <summary>
    /// The maximum gap between samples specified by <see cref="TimeSpan"/>.
    /// </summary>
    public TimeSpan MaximumGap { get; set; }

    /// <summary>
    /// Gets the aggregation method.
    /// </summary>
    public AggregationMethod Method => method;

    /// <summary>
    /// Gets the aggregation period.
    /// </summary>
    public RecurringPeriod Period => period;

    /// <summary>
    /// Accepts the specified visitor to visit the time series display mode's. <see cref="ReportTimeSeriesDisplayMode"/> instance.
    /// </summary>
    /// <typeparam name="TResult">The type of the visitor's return value.</typeparam>
    /// <param name="visitor">
    /// The <see cref="IReportTimeSeriesDisplayModeVisitor{TResult}"/> instance used for visiting the
    /// <see cref="ReportTimeSeriesDisplayMode"/>
    /// instance.
    /// </param>
    /// <returns>The value returned by the visitor.</returns>
    public override TResult Accept<TResult> (IReportTimeSeriesDisplayModeVisitor<TResult> visitor)
    {
        ValidationHelper.IsNotNull(visitor, nameof(visitor));

        return visitor.Visit(this);
    }
}
