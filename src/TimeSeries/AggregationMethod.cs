/*
 * Defines the aggregation methods a report can use. Each gives a localized display name and sends
 * itself to the matching IAggregationMethodVisitor overload through Accept, so callers branch on
 * the method type without casts. Maximum and Minimum also carry flags that pick extra report
 * columns.
 */
namespace FendaVia.Em2s.Reporting.TimeSeries;

using System.Globalization;

public abstract class AggregationMethod
{
    public abstract LocalizableString DisplayName { get; }

    public abstract TResult Accept<TResult>(IAggregationMethodVisitor<TResult> visitor);

    /// <summary>
    /// Returns the display name through the explicit conversion from LocalizableString to string.
    /// </summary>
    public override string ToString() => (string)DisplayName;
}

public class AverageAggregationMethod : AggregationMethod
{
    public override LocalizableString DisplayName => LocalizableString.FromFormat(CultureInfo.CurrentCulture, ReportingUIResources.AverageAggregationMethod);

    public override TResult Accept<TResult>(IAggregationMethodVisitor<TResult> visitor)
    {
        // A null visitor is rejected before dispatch. The Visit overload is chosen at compile time
        // by the static type of this, so each subclass needs its own override.
        ValidationHelper.IsNotNull(visitor, nameof(visitor));

        return visitor.Visit(this);
    }
}

public class IntegrationAggregationMethod : AggregationMethod
{
    public override LocalizableString DisplayName => LocalizableString.FromFormat(CultureInfo.CurrentCulture, ReportingUIResources.IntegrationAggreagationMethod);

    public override TResult Accept<TResult>(IAggregationMethodVisitor<TResult> visitor)
    {
        ValidationHelper.IsNotNull(visitor, nameof(visitor));

        return visitor.Visit(this);
    }
}

public class MaximumAggregationMethod : AggregationMethod, ISelectableValueMethod
{
    public bool AtTimestamp { get; set; }

    public override LocalizableString DisplayName => LocalizableString.FromFormat(CultureInfo.CurrentCulture, ReportingUIResources.MaximumAggreagationMethod);

    /// <summary>
    /// ReportTemplateAggregationMethodVisitor reads the four Display flags, and each one that is
    /// set adds one column after the data column.
    /// </summary>
    public bool DisplayComments { get; set; }

    public bool DisplayQuality { get; set; }

    public bool DisplayRawValue { get; set; }

    public bool DisplayValidity { get; set; }

    public override TResult Accept<TResult>(IAggregationMethodVisitor<TResult> visitor)
    {
        ValidationHelper.IsNotNull(visitor, nameof(visitor));

        return visitor.Visit(this);
    }
}

public class MinimumAggregationMethod : AggregationMethod, ISelectableValueMethod
{
    public bool AtTimestamp { get; set; }

    public override LocalizableString DisplayName => LocalizableString.FromFormat(CultureInfo.CurrentCulture, ReportingUIResources.MinimumAggreagationMethod);

    public bool DisplayComments { get; set; }

    public bool DisplayQuality { get; set; }

    public bool DisplayRawValue { get; set; }

    public bool DisplayValidity { get; set; }

    public override TResult Accept<TResult>(IAggregationMethodVisitor<TResult> visitor)
    {
        ValidationHelper.IsNotNull(visitor, nameof(visitor));

        return visitor.Visit(this);
    }
}
