using System.Threading.Tasks;
namespace FendaVia.Em2s.Reporting;

/// <summary>
/// Represents a report publication provider.
/// </summary>
public interface IReportPublicationProvider
{
    /// <summary>
    /// Publishes the content include in the <paramref name="publicationContext"/> asynchronously.
    /// </summary>
    /// <param name="publicationContext">The report publication context.</param>
    /// <returns>A task that represents the asynchronous publishing operation.</returns>
    /// <exception cref="ArgumentNullException">publicationContext is null.</exception>
    Task PublishAsync(IReportPublicationContext publicationContext);
}
