/*
 * Visitor over three display modes (original values, resampled and aggregated), mapping each mode
 * to a typed result.
 */
namespace FendaVia.Em2s.Reporting.TimeSeries;

public interface IReportTimeSeriesDisplayModeVisitor<out TResult>
{
    TResult Visit(OriginalValueTimeSeriesReportDisplayMode originalValueTimeSeriesReportDisplayMode);
    TResult Visit(ResampledTimeSeriesReportDisplayMode resampledTimeSeriesReportDisplayMode);
    TResult Visit(AggregatedTimeSeriesReportDisplayMode aggregatedTimeSeriesReportDisplayMode);
}
