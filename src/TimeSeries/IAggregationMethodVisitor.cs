/*
 * Visitor over five aggregation methods (sum, maximum, minimum, average and integration), so
 * callers get a typed result for each method without type checks.
 */
namespace FendaVia.Em2s.Reporting.TimeSeries;

public interface IAggregationMethodVisitor<out TResult>
{
    TResult Visit(SumAggregationMethod sumAggregationMethod);
    TResult Visit(MaximumAggregationMethod maximumAggreagationMethod);
    TResult Visit(MinimumAggregationMethod minimumAggregationMethod);
    TResult Visit(AverageAggregationMethod averageAggregationMethod);
    TResult Visit(IntegrationAggregationMethod integrationAggregationMethod);
}
