using System;
using System.Collections.Generic;

namespace FendaVia.Em2s.Reporting.TimeSeries;

/// <summary>
/// Represents a report time series data sample value.
/// </summary>
/// <typeparam name="TValue">The value type.</typeparam>
public readonly struct ReportTimeSeriesDataSampleValue<TValue>
{
    /// <summary>
    /// Computed once per closed type. It is true for reference types and Nullable&lt;T&gt;, the
    /// only types whose default value is null.
    /// </summary>
    private static readonly bool valueIsNullable = typeof(TValue).IsClass || Nullable.GetUnderlyingType(typeof(TValue)) != null;

    private readonly TValue value;
    private readonly bool hasValue;

    /// <summary>
    /// Initializes a new instance of the <see cref="ReportTimeSeriesDataSampleValue{TValue}"/> class.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <exception cref="ArgumentNullException"><paramref name="value"/> is null for reference type.</exception>
    public ReportTimeSeriesDataSampleValue(TValue value)
    {
        // For nullable types null is rejected, so a present value is never null. For value types
        // such as double, default (0) is a legitimate present value.
        if (valueIsNullable && EqualityComparer<TValue>.Default.Equals(value, default))
        {
            throw new ArgumentNullException(nameof(value));
        }

        this.value = value;

        // Only this constructor sets hasValue. The default struct, as returned by Missing,
        // therefore reports IsMissing.
        hasValue = true;
    }

    /// <summary>
    /// Gets a missing report time series data sample value.
    /// </summary>
    public static ReportTimeSeriesDataSampleValue<TValue> Missing { get; }

    /// <summary>
    /// Gets whether <see cref="Value"/> is missing.
    /// </summary>
    public bool IsMissing => !hasValue;

    /// <summary>
    /// Gets the value.
    /// </summary>
    /// <exception cref="InvalidOperationException"><see cref="Value"/> is <see cref="Missing"/>.</exception>
    public TValue Value
    {
        get
        {
            // Reading a missing value throws rather than returning default, so a zero is never
            // confused with an absent sample.
            if (IsMissing)
            {
                throw new InvalidOperationException(ReportingResources.UnableToRetrieveValueOfMissingReportingDataSample);
            }

            return value;
        }
    }

    /// <summary>
    /// Implicitly creates a report time series data sample value from a valid <paramref name="value"/>.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <returns>The report time series data sample value.</returns>
    public static implicit operator ReportTimeSeriesDataSampleValue<TValue>(TValue value)
    {
        return new ReportTimeSeriesDataSampleValue<TValue>(value);
    }

    /// <inheritdoc/>
    public override string ToString()
    {
        if (IsMissing)
        {
            // Missing prints as the word "Missing", so report cells show it instead of an empty
            // string.
            return nameof(Missing);
        }

        // Safe to dereference: a present value was checked non-null in the constructor.
        return value!.ToString()!;
    }
}
