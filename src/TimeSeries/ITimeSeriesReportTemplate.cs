/*
 * Produces report results asynchronously from a generation context, with an optional cancellation
 * token.
 */
using System.Threading;
using System.Threading.Tasks;

namespace FendaVia.Em2s.Reporting.TimeSeries;

public interface ITimeSeriesReportTemplate
{
    Task<ReportGenerationResults> GenerateAsync(ITimeSeriesReportGenerationContext context,
        CancellationToken cancellationToken = default);
}
