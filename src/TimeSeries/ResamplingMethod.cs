using System;

namespace FendaVia.Em2s.Reporting.TimeSeries;

/// <summary>
/// Turns one sample into a row whose columns depend on the resampling method. The value column
/// always comes first, and any optional columns follow in a fixed order: raw value, validity,
/// comment, quality.
/// </summary>
internal class ReportTemplateResamplingMethodVisitor : IResamplingMethodVisitor<DataSampleRow>
{
    private readonly ReportTimeSeriesDataSample<double> dataSample;

    public ReportTemplateResamplingMethodVisitor(ReportTimeSeriesDataSample<double> dataSample)
    {
        ValidationHelper.IsNotNull(dataSample);

        this.dataSample = dataSample;
    }
    internal ReportTimeSeriesDataSample<double> DataSample => dataSample;

    public DataSampleRow Visit(PreviousValueResamplingMethod previousValueResamplingMethod)
    {
        ValidationHelper.IsNotNull(previousValueResamplingMethod);

        var row = new DataSampleRow();
        // The value column is added in every case. A missing sample shows "Missing" instead of
        // throwing, since ToString is used and not Value.
        row.Add(ReportingUIResources.DataReportColumn, dataSample.Value.ToString());

        if (previousValueResamplingMethod.DisplayRawValue)
        {
            // Raw value is shown only when asked for. It prints "Missing" when the sample holds no
            // original value.
            row.Add(ReportingUIResources.OriginalDataReportColumn, dataSample.OriginalValue.ToString());
        }

        if (previousValueResamplingMethod.DisplayValidity)
        {
            row.Add(ReportingUIResources.ValidationReportColumn, dataSample.IsValid ? ReportingUIResources.IsValid : ReportingUIResources.IsNotValid);
        }

        if (previousValueResamplingMethod.DisplayComments)
        {
            // Comments is used as given. A sample built with null comments would fail here once
            // comments are displayed.
            row.Add(ReportingUIResources.CommentReportColumn, dataSample.Comments.ToString());
        }

        if (previousValueResamplingMethod.DisplayQuality)
        {
            row.Add(ReportingUIResources.QualityReportColumn, dataSample.Quality.ToString());
        }

        return row;
    }

    public DataSampleRow Visit(NextValueResamplingMethod nextValueResamplingMethod)
    {
        ValidationHelper.IsNotNull(nextValueResamplingMethod);

        var row = new DataSampleRow();
        // The same layout as the previous-value case, so rows from either method line up column
        // for column.
        row.Add(ReportingUIResources.DataReportColumn, dataSample.Value.ToString());

        if (nextValueResamplingMethod.DisplayRawValue)
        {
            row.Add(ReportingUIResources.OriginalDataReportColumn, dataSample.OriginalValue.ToString());
        }

        if (nextValueResamplingMethod.DisplayValidity)
        {
            row.Add(ReportingUIResources.ValidationReportColumn, dataSample.IsValid ? ReportingUIResources.IsValid : ReportingUIResources.IsNotValid);
        }

        if (nextValueResamplingMethod.DisplayComments)
        {
            row.Add(ReportingUIResources.CommentReportColumn, dataSample.Comments.ToString());
        }

        if (nextValueResamplingMethod.DisplayQuality)
        {
            row.Add(ReportingUIResources.QualityReportColumn, dataSample.Quality.ToString());
        }

        return row;
    }

    public DataSampleRow Visit(LinearInterpolationResamplingMethod linearInterpolationResamplingMethod)
    {
        ValidationHelper.IsNotNull(linearInterpolationResamplingMethod);

        var row = new DataSampleRow();
        // Linear interpolation has no display switches, so all five columns are always written.
        row.Add(ReportingUIResources.DataReportColumn, dataSample.Value.ToString());
        row.Add(ReportingUIResources.OriginalDataReportColumn, dataSample.OriginalValue.ToString());
        row.Add(ReportingUIResources.ValidationReportColumn, dataSample.IsValid ? ReportingUIResources.IsValid : ReportingUIResources.IsNotValid);
        row.Add(ReportingUIResources.CommentReportColumn, dataSample.Comments.ToString());
        row.Add(ReportingUIResources.QualityReportColumn, dataSample.Quality.ToString());
        return row;
    }

    public DataSampleRow Visit(ClosestValueResamplingMethod closestValueResamplingMethod)
    {
        ValidationHelper.IsNotNull(closestValueResamplingMethod);

        var row = new DataSampleRow();
        // The same layout as the previous- and next-value cases, with each optional column
        // controlled by its own switch.
        row.Add(ReportingUIResources.DataReportColumn, dataSample.Value.ToString());

        if (closestValueResamplingMethod.DisplayRawValue)
        {
            row.Add(ReportingUIResources.OriginalDataReportColumn, dataSample.OriginalValue.ToString());
        }

        if (closestValueResamplingMethod.DisplayValidity)
        {
            row.Add(ReportingUIResources.ValidationReportColumn, dataSample.IsValid ? ReportingUIResources.IsValid : ReportingUIResources.IsNotValid);
        }

        if (closestValueResamplingMethod.DisplayComments)
        {
            row.Add(ReportingUIResources.CommentReportColumn, dataSample.Comments.ToString());
        }

        if (closestValueResamplingMethod.DisplayQuality)
        {
            row.Add(ReportingUIResources.QualityReportColumn, dataSample.Quality.ToString());
        }

        return row;
    }
}

/// <summary>
/// Represents a resampling method.
/// </summary>
public abstract class ResamplingMethod
{
    /// <summary>
    /// Initializes a new instance of the <see cref="ResamplingMethod"/> class.
    /// </summary>
    protected ResamplingMethod()
    {
    }

    /// <summary>
    /// Gets the display name.
    /// </summary>
    public abstract LocalizableString DisplayName { get; }

    /// <summary>
    /// Accepts a resampling method visitor.
    /// </summary>
    /// <typeparam name="TResult">The result type.</typeparam>
    /// <param name="visitor">The visitor.</param>
    /// <returns>The result.</returns>
    /// <exception cref="ArgumentNullException"><paramref name="visitor"/> is null.</exception>
    public abstract TResult Accept<TResult>(IResamplingMethodVisitor<TResult> visitor);

    /// <inheritdoc/>
    public override string ToString()
    {
        // Relies on an implicit conversion from LocalizableString to string, formatted with the
        // culture captured in DisplayName.
        return DisplayName;
    }
}

/// <summary>
/// Represents a closest value resampling method with optional <see cref="DisplayQuality"/>.
/// </summary>
public class ClosestValueResamplingMethod : ResamplingMethod, ISelectableValueMethod
{
    /// <summary>
    /// Initializes a new instance of the <see cref="ClosestValueResamplingMethod"/> class.
    /// </summary>
    public ClosestValueResamplingMethod()
    {
    }

    /// <summary>
    /// Gets/sets whether comments occurred should be displayed.
    /// </summary>
    /// <remarks>Default value is <value>false</value>.</remarks>
    public bool DisplayComments { get; set; }

    /// <summary>
    /// Gets/sets whether quality should be displayed.
    /// </summary>
    /// <remarks>Default value is <value>false</value>.</remarks>
    public bool DisplayQuality { get; set; }

    /// <summary>
    /// Gets/sets whether raw value should be displayed.
    /// </summary>
    /// <remarks> Raw value means original eu increment value of that method i.e. if the eu of the method is a flow3 the raw value shall be flow2.
    /// Default value is <value>false</value>.</remarks>
    public bool DisplayRawValue { get; set; }

    /// <summary>
    /// Gets/sets whether validity should be displayed.
    /// </summary>
    /// <remarks>Default value is <value>false</value>.</remarks>
    public bool DisplayValidity { get; set; }

    /// <inheritdoc/>
    public override LocalizableString DisplayName => LocalizableString.FromFormat(System.Globalization.CultureInfo.CurrentCulture, ReportingUIResources.ClosestValueResamplingMethod);

    /// <inheritdoc/>
    /// <exception cref="ArgumentNullException"><paramref name="visitor"/> is null.</exception>
    public override TResult Accept<TResult>(IResamplingMethodVisitor<TResult> visitor)
    {
        ValidationHelper.IsNotNull(visitor);

        // Double dispatch: the visitor overload for this exact type is chosen at compile time. A
        // new subclass therefore needs its own Visit method on the visitor interface.
        return visitor.Visit(this);
    }
}

/// <summary>
/// Represents a linear interpolation resampling method.
/// </summary>
public class LinearInterpolationResamplingMethod : ResamplingMethod
{
    /// <summary>
    /// Initializes a new instance of the <see cref="LinearInterpolationResamplingMethod"/> class.
    /// </summary>
    public LinearInterpolationResamplingMethod()
    {
    }

    /// <inheritdoc/>
    public override LocalizableString DisplayName => LocalizableString.FromFormat(System.Globalization.CultureInfo.CurrentCulture, ReportingUIResources.LinearInterpolationResamplingMethod);

    /// <inheritdoc/>
    /// <exception cref="ArgumentNullException"><paramref name="visitor"/> is null.</exception>
    public override TResult Accept<TResult>(IResamplingMethodVisitor<TResult> visitor)
    {
        ValidationHelper.IsNotNull(visitor);

        // Dispatches to the overload that writes every column unconditionally.
        return visitor.Visit(this);
    }
}

/// <summary>
/// Represents a next value resampling method with optional <see cref="DisplayQuality"/>.
/// </summary>
public class NextValueResamplingMethod : ResamplingMethod, ISelectableValueMethod
{
    /// <summary>
    /// Initializes a new instance of the <see cref="NextValueResamplingMethod"/> class.
    /// </summary>
    public NextValueResamplingMethod()
    {
    }

    /// <summary>
    /// Gets/sets whether comments occurred should be displayed.
    /// </summary>
    /// <remarks>Default value is <value>false</value>.</remarks>
    public bool DisplayComments { get; set; }

    /// <summary>
    /// Gets/sets whether quality should be displayed.
    /// </summary>
    /// <remarks>Default value is <value>false</value>.</remarks>
    public bool DisplayQuality { get; set; }

    /// <summary>
    /// Gets/sets whether raw value should be displayed.
    /// </summary>
    /// <remarks> Raw value means original eu increment value of that method i.e. if the eu of the method is a flow3 the raw value shall be flow2.
    /// Default value is <value>false</value>.</remarks>
    public bool DisplayRawValue { get; set; }

    /// <summary>
    /// Gets/sets whether validity should be displayed.
    /// </summary>
    /// <remarks>Default value is <value>false</value>.</remarks>
    public bool DisplayValidity { get; set; }

    /// <inheritdoc/>
    public override LocalizableString DisplayName => LocalizableString.FromFormat(System.Globalization.CultureInfo.CurrentCulture, ReportingUIResources.NextValueResamplingMethod);

    /// <inheritdoc/>
    /// <exception cref="ArgumentNullException"><paramref name="visitor"/> is null.</exception>
    public override TResult Accept<TResult>(IResamplingMethodVisitor<TResult> visitor)
    {
        ValidationHelper.IsNotNull(visitor);

        // Dispatches to the next-value overload, which applies this method's display switches.
        return visitor.Visit(this);
    }
}

/// <summary>
/// Represents a previous value resampling method with optional <see cref="DisplayQuality"/>.
/// </summary>
public class PreviousValueResamplingMethod : ResamplingMethod, ISelectableValueMethod
{
    /// <summary>
    /// Initializes a new instance of the <see cref="PreviousValueResamplingMethod"/> class.
    /// </summary>
    public PreviousValueResamplingMethod()
    {
    }

    /// <summary>
    /// Gets/sets whether comments occurred should be displayed.
    /// </summary>
    /// <remarks>Default value is <value>false</value>.</remarks>
    public bool DisplayComments { get; set; }

    /// <summary>
    /// Gets/sets whether quality should be displayed.
    /// </summary>
    /// <remarks>Default value is <value>false</value>.</remarks>
    public bool DisplayQuality { get; set; }

    /// <summary>
    /// Gets/sets whether raw value should be displayed.
    /// </summary>
    /// <remarks> Raw value means original eu increment value of that method i.e. if the eu of the method is a flow3 the raw value shall be flow2.
    /// Default value is <value>false</value>.</remarks>
    public bool DisplayRawValue { get; set; }

    /// <summary>
    /// Gets/sets whether validity should be displayed.
    /// </summary>
    /// <remarks>Default value is <value>false</value>.</remarks>
    public bool DisplayValidity { get; set; }

    /// <inheritdoc/>
    public override LocalizableString DisplayName => LocalizableString.FromFormat(System.Globalization.CultureInfo.CurrentCulture, ReportingUIResources.PreviousValueResamplingMethod);

    /// <inheritdoc/>
    /// <exception cref="ArgumentNullException"><paramref name="visitor"/> is null.</exception>
    public override TResult Accept<TResult>(IResamplingMethodVisitor<TResult> visitor)
    {
        ValidationHelper.IsNotNull(visitor);
        // Dispatches to the previous-value overload, which applies this method's display switches.
        return visitor.Visit(this);
    }
}
