/*
 * Display mode with no aggregation settings, only flags named for boundary values, comments,
 * quality, raw values and validity. Accept sends it to the matching
 * IReportTimeSeriesDisplayModeVisitor overload.
 */
namespace FendaVia.Em2s.Reporting.TimeSeries;

using System.Globalization;

public class OriginalValueTimeSeriesReportDisplayMode : ReportTimeSeriesDisplayMode, ISelectableValueMethod
{
    public bool AddBoundaryValues { get; set; }

    public bool DisplayComments { get; set; }

    public bool DisplayQuality { get; set; }

    public bool DisplayRawValue { get; set; }

    public bool DisplayValidity { get; set; }

    public override LocalizableString DisplayName => LocalizableString.FromFormat(CultureInfo.CurrentCulture, ReportingUIResources.OriginalValueTimeSeriesReportDisplayMode);

    public override TResult Accept<TResult>(IReportTimeSeriesDisplayModeVisitor<TResult> visitor)
    {
        ValidationHelper.IsNotNull(visitor, nameof(visitor));

        return visitor.Visit(this);
    }
}
