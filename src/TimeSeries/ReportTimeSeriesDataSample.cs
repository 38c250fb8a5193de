using System;

namespace FendaVia.Em2s.Reporting.TimeSeries;

/// <summary>
/// Report time series data sample.
/// </summary>
/// <typeparam name="TValue">The value type.</typeparam>
public class ReportTimeSeriesDataSample<TValue>
{
    private readonly ReportTimeSeriesDataSampleQuality quality;
    private readonly DateTime time;
    private readonly ReportTimeSeriesDataSampleValue<TValue> value;

    /// <summary>
    /// Initializes a new instance of the <see cref="ReportTimeSeriesDataSample{TValue}"/> class.
    /// </summary>
    /// <param name="time">The time in which <paramref name="value"/> was sample.</param>
    /// <param name="value">The sample value.</param>
    /// <param name="isValid">Indicates whether <paramref name="value"/> is valid.</param>
    /// <param name="originalValue">The original value.</param>
    /// <param name="quality">The quality associate with <paramref name="value"/>.</param>
    /// <param name="comments">The comments associate with <paramref name="value"/>.</param>
    /// <exception cref="ArgumentUtcDateTimeException">time is not utc.</exception>
    /// <exception cref="ArgumentOutOfRangeException">quality is an invalid enumeration value.</exception>
    public ReportTimeSeriesDataSample(DateTime time, ReportTimeSeriesDataSampleValue<TValue> value, bool isValid, ReportTimeSeriesDataSampleValue<TValue> originalValue, ReportTimeSeriesDataSampleQuality quality, string comments)
    {
        // Only UTC times are accepted. Report sheets convert them with ConvertTimeFromUtc into the
        // target zone.
        ValidationHelper.IsUtcDateTime(time, nameof(time));
        // Undefined quality values are rejected up front, so Quality always names a declared
        // member.
        ValidationHelper.IsDefined(quality, nameof(quality));

        this.time = time;
        // Value and original value may each be Missing. Neither is checked here.
        this.value = value;
        this.quality = quality;

        // Comments is stored as given and is not checked for null.
        OriginalValue = originalValue;
        IsValid = isValid;
        Comments = comments;
    }

    /// <summary>
    /// Gets the value.
    /// </summary>
    public ReportTimeSeriesDataSampleValue<TValue> Value => value;

    /// <summary>
    /// Gets the original value.
    /// </summary>
    public ReportTimeSeriesDataSampleValue<TValue> OriginalValue { get; }

    /// <summary>
    /// Gets the comments.
    /// </summary>
    public string Comments { get; }

    /// <summary>
    /// Gets whether <see cref="Value"/> is valid.
    /// </summary>
    public bool IsValid { get; }

    /// <summary>
    /// Gets the quality.
    /// </summary>
    public ReportTimeSeriesDataSampleQuality Quality => quality;

    /// <summary>
    /// Gets when <see cref="Value"/> was sample.
    /// </summary>
    public DateTime Time => time;
}
