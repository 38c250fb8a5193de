/*
 * Sum aggregation method with a localized display name. Accept routes to
 * Visit(SumAggregationMethod), and the report visitor outputs only the data column for it.
 */
namespace FendaVia.Em2s.Reporting.TimeSeries;

using System.Globalization;

public class SumAggregationMethod : AggregationMethod
{
    public override LocalizableString DisplayName => LocalizableString.FromFormat(CultureInfo.CurrentCulture, ReportingUIResources.SumAggregationMethod);

    public override TResult Accept<TResult>(IAggregationMethodVisitor<TResult> visitor)
    {
        ValidationHelper.IsNotNull(visitor, nameof(visitor));

        return visitor.Visit(this);
    }
}
