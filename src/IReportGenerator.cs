using System.Threading;
using System.Threading.Tasks;

namespace FendaVia.Em2s.Reporting;

/// <summary>
/// Represents a report generator.
/// </summary>
public interface IReportGenerator
{
    /// <summary>
    /// Generate a report based on the <paramref name="context"/>.
    /// </summary>
    /// <param name="context">The report generation context in which the report generation occurs.</param>
    /// <param name="cancellationToken">The sources of cancellation token.</param>
    /// <returns>A task that represents the asynchronous generation operation. The value of the TResult parameter contains the results of the generation operation.</returns>
    /// <exception cref="ArgumentNullException">ctx is null.</exception>
    Task<ReportGenerationResults> GenerateAsync(IReportGenerationContext context, CancellationToken cancellationToken = default);
}
