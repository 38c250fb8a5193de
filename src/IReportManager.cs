using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace FendaVia.Em2s.Reporting;

/// <summary>
/// Represents a report manager.
/// </summary>
public interface IReportManager
{
    /// <summary>
    /// Deletes a report identified by <paramref name="id"/> asynchronously.
    /// </summary>
    /// <param name="id">The report identifier.</param>
    /// <param name="cancellationToken">The sources of cancellation token.</param>
    /// <returns>A task that represents the asynchronous delete operation.</returns>
    Task DeleteAsync(Guid id, CancellationToken cancellationToken = default);

    /// <summary>
    /// Finds all reports according to the abstract <paramref name="criteria"/>.
    /// </summary>
    /// <param name="criteria">The criteria.</param>
    /// <param name="cancellationToken">The sources of cancellation token.</param>
    /// <returns>A task that represents the asynchronous find operation. The value of the TResult parameter contains the found reports.</returns>
    /// <exception cref="ArgumentNullException">criteria is null.</exception>
    Task<IReadOnlyCollection<Report>> FindAsync(ReportCriteria criteria, CancellationToken cancellationToken = default);

    /// <summary>
    /// Generate a report based on the <paramref name="report"/> and <paramref name="options"/>.
    /// </summary>
    /// <param name="report">The report.</param>
    /// <param name="options">The report generation options.</param>
    /// <param name="cancellationToken">The sources of cancellation token.</param>
    /// <returns>A task that represents the asynchronous generation operation. The value of the TResult parameter contains the results of the generation operation.</returns>
    /// <exception cref="ArgumentNullException">report is null.
    /// <para>options is null.</para></exception>
    Task<ReportGenerationResults> GenerateAsync(Report report, ReportGenerationOptions options, CancellationToken cancellationToken = default);

    /// <summary>
    /// Publishes a <paramref name="report"/> with <paramref name="options"/>.
    /// </summary>
    /// <param name="report">The report.</param>
    /// <param name="options">The report publication options.</param>
    /// <param name="cancellationToken">The sources of cancellation token.</param>
    /// <returns>A task that represents the asynchronous publication operation.</returns>
    /// <exception cref="ArgumentNullException">report is null.
    /// <para>options is null.</para></exception>
    /// <exception cref="UnableToPublishReportException">Report generation has failed.</exception>
    Task PublishAsync(Report report, ReportPublicationOptions options, CancellationToken cancellationToken = default);

    /// <summary>
    /// Saves a <paramref name="report"/> asynchronously.
    /// </summary>
    /// <param name="report">The report.</param>
    /// <param name="cancellationToken">The sources of cancellation token.</param>
    /// <returns>A task that represents the asynchronous save operation.</returns>
    /// <exception cref="ArgumentNullException">report is null.</exception>
    Task SaveAsync(Report report, CancellationToken cancellationToken = default);

    /// <summary>
    /// Subscribe to a report publication that already have a <see cref="Report.PublicationProvider"/> of type <see cref="MailReportPublicationProvider" />.
    /// </summary>
    /// <param name="id">The identifier of the report where we need to subscribe to the publication</param>
    /// <param name="options">Options that contain details about subscription</param>
    /// <param name="cancellationToken">The sources of cancellation token.</param>
    /// <exception cref="ArgumentNullException">options is null.</exception>
    /// <exception cref="ReportSubscriptionNotSupportedException">The report publication does not have a <see cref="Report.PublicationProvider"/> of type <see cref="MailReportPublicationProvider" />.</exception>
    /// <exception cref="ReportSubscriptionAlreadyExistsException">The report already contains a subscription for the specified email address.</exception>
    Task SubscribePublicationAsync(Guid id, ReportPublicationSubscriptionOptions options, CancellationToken cancellationToken = default);

    /// <summary>
    /// Unsubscribe from a report publication that already have a <see cref="Report.PublicationProvider"/> of type <see cref="MailReportPublicationProvider"/>.
    /// </summary>
    /// <param name="id">The identifier of the report where we need to unsubscribe from the publication</param>
    /// <param name="email">The email address of the subscription</param>
    /// <param name="cancellationToken">The sources of cancellation token.</param>
    /// <exception cref="ReportSubscriptionNotSupportedException">The report publication does not have a <see cref="Report.PublicationProvider"/> of type <see cref="MailReportPublicationProvider" />.</exception>
    /// <exception cref="ReportSubscriptionNotFoundException">The report does not contain a subscription for the specified email address.</exception>
    Task UnsubscribePublicationAsync(Guid id, string email, CancellationToken cancellationToken = default);
}
