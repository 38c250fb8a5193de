using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace FendaVia.Em2s.Reporting;

/// <summary>
/// Represents a report repository.
/// </summary>
public interface IReportRepository
{
    /// <summary>
    /// Deletes a report identified by <paramref name="id"/> asynchronously.
    /// </summary>
    /// <param name="id">The report identifier.</param>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <returns>A task that represents the asynchronous delete operation.</returns>
    Task DeleteAsync(Guid id, CancellationToken cancellationToken);

    /// <summary>
    /// Finds all reports according to the <paramref name="criteria"/> asynchronously.
    /// </summary>
    /// <param name="criteria">The criteria.</param>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <returns>A task that represents the asynchronous find operation. The value of the TResult parameter contains the found reports.</returns>
    Task<IReadOnlyCollection<IReportPersistence>> FindAsync(RepositoryReportCriteria criteria, CancellationToken cancellationToken);

    /// <summary>
    /// Saves a report asynchronously.
    /// </summary>
    /// <param name="report">The report.</param>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <returns>A task that represents the asynchronous save operation. The value of the TResult parameter contains the report identifier.</returns>
    Task<Guid> SaveAsync(IReportPersistence report, CancellationToken cancellationToken);
}
