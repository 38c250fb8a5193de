namespace FendaVia.Em2s.Reporting.TimeSeries;

/// <summary>
/// Represents a report time series display mode.
/// </summary>
public abstract class ReportTimeSeriesDisplayMode
{
    /// <summary>
    /// Initializes a new instance of the <see cref="ReportTimeSeriesDisplayMode"/> class.
    /// </summary>
    protected ReportTimeSeriesDisplayMode()
    {
    }

    /// <summary>
    /// Gets the display name.
    /// </summary>
    public abstract LocalizableString DisplayName { get; }

    /// <summary>
    /// Accepts a time series display mode visitor.
    /// </summary>
    /// <typeparam name="TResult">The result type.</typeparam>
    /// <param name="visitor">The visitor.</param>
    /// <returns>The result.</returns>
    /// <exception cref="ArgumentNullException"><paramref name="visitor"/> is null.</exception>
    public abstract TResult Accept<TResult>(IReportTimeSeriesDisplayModeVisitor<TResult> visitor);

    /// <inheritdoc/>
    public override string ToString()
    {
        // Uses the localized display name as the text form, so the text follows the current
        // culture each time it is read.
        return DisplayName;
    }
}
