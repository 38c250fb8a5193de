using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;

namespace FendaVia.Em2s.Reporting.TimeSeries;

/// <summary>
/// Time series report generator.
/// </summary>
public class TimeSeriesReportGenerator : IReportGenerator
{
    private readonly ITimeSeriesReportTemplate template;
    private readonly ReadOnlyCollection<ReportTimeSeriesGroup> groups;

    /// <summary>
    /// Both buffers start at zero, so data is fetched for exactly the requested interval until they
    /// are set.
    /// </summary>
    private TimeSeriesReportDataBuffer dataBufferAfter = new(TimeSpan.Zero);
    private TimeSeriesReportDataBuffer dataBufferBefore = new(TimeSpan.Zero);

    /// <summary>
    /// Initializes a new instance of the <see cref="TimeSeriesReportGenerator"/> class.
    /// </summary>
    /// <param name="template">The report template.</param>
    /// <param name="groups">The report groups.</param>
    public TimeSeriesReportGenerator(ITimeSeriesReportTemplate template, IReadOnlyList<ReportTimeSeriesGroup> groups)
    {
        ValidationHelper.IsNotNull(template);
        // Each group must be non-null. The list is copied into a read-only collection, so later
        // changes to the caller's list do not reach the generator.
        ValidationHelper.AllItemsAreNotNull(groups);

        this.template = template;
        this.groups = groups.ToReadOnlyCollection();
    }
    /// <summary>
    /// Wraps the caller's context and adds this generator, so the template can read its groups and
    /// buffers.
    /// </summary>
    private sealed class TimeSeriesReportGenerationContext : ITimeSeriesReportGenerationContext
    {
        private readonly IReportGenerationContext context;

        public TimeSeriesReportGenerationContext(TimeSeriesReportGenerator generator, IReportGenerationContext context)
        {
            ValidationHelper.IsNotNull(generator);
            ValidationHelper.IsNotNull(context);

            Generator = generator;
            this.context = context;
        }

        public TimeSeriesReportGenerator Generator { get; }

        /// <summary>
        /// Never returns null: a missing zone becomes UTC.
        /// </summary>
        public TimeZoneInfo TimeZone => context.TimeZone ?? TimeZoneInfo.Utc;

        public FiniteIntervalTime IntervalTime => context.IntervalTime;

        public ReadOnlyCollection<ReportGenerationOptionsParameter> Parameters => context.Parameters;

        /// <summary>
        /// Service lookups go straight to the wrapped context, so services registered there are the
        /// only ones the template can resolve.
        /// </summary>
        public object TryGetService(Type serviceType)
        {
            return context.TryGetService(serviceType);
        }
    }

    /// <summary>
    /// Gets the report template.
    /// </summary>
    public ITimeSeriesReportTemplate Template => template;

    /// <summary>
    /// Gets/sets the buffer after data.
    /// </summary>
    /// <remarks>Default <see cref="TimeSeriesReportDataBuffer.TimeSpan"/> value is <see cref="TimeSpan.Zero"/>.</remarks>
    /// <exception cref="ArgumentNullException">value is null.</exception>
    public TimeSeriesReportDataBuffer DataBufferAfter
    {
        get => dataBufferAfter;

        set
        {
            // A buffer object is required. Zero time is expressed by a zero-span buffer, not by
            // null.
            ValidationHelper.IsNotNull(value);

            dataBufferAfter = value;
        }
    }

    /// <summary>
    /// Gets/sets the buffer before data.
    /// </summary>
    /// <remarks>Default <see cref="TimeSeriesReportDataBuffer.TimeSpan"/> value is <see cref="TimeSpan.Zero"/>.</remarks>
    /// <exception cref="ArgumentNullException">value is null.</exception>
    public TimeSeriesReportDataBuffer DataBufferBefore
    {
        get => dataBufferBefore;

        set
        {
            ValidationHelper.IsNotNull(value);

            dataBufferBefore = value;
        }
    }

    /// <summary>
    /// Gets the report groups.
    /// </summary>
    public ReadOnlyCollection<ReportTimeSeriesGroup> Groups => groups;

    /// <summary>
    /// Generate a report based on the report <paramref name="context"/>.
    /// </summary>
    /// <param name="context">The report generation context in which the report generation occurs.</param>
    /// <param name="cancellationToken">The sources of cancellation token.</param>
    /// <returns>A task that represents the asynchronous generation operation. The value of the TResult parameter contains the results of the generation operation.</returns>
    /// <exception cref="ArgumentNullException">ctx is null.</exception>
    public async Task<ReportGenerationResults> GenerateAsync(IReportGenerationContext context, CancellationToken cancellationToken = default)
    {
        ValidationHelper.IsNotNull(context);

        // A new wrapper is built per call, so one generator can serve several contexts at once
        // without sharing per-call state.
        var timeSeriesReportGenerationContext = new TimeSeriesReportGenerationContext(this, context);
        return await template.GenerateAsync(timeSeriesReportGenerationContext, cancellationToken).ConfigureAwait(false);
    }
}
