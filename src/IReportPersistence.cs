using System;

namespace FendaVia.Em2s.Reporting;

/// <summary>
/// Represents a report persistence.
/// </summary>
public interface IReportPersistence
{
    /// <summary>
    /// Gets the description.
    /// </summary>
    string Description { get; }

    /// <summary>
    /// Gets the generator.
    /// </summary>
    ITimeSeriesReportGeneratorPersistence Generator { get; }

    /// <summary>
    /// Gets the identifier.
    /// </summary>
    Guid Id { get; }

    /// <summary>
    /// Gets the name.
    /// </summary>
    string Name { get; }

    /// <summary>
    /// Gets the parent.
    /// </summary>
    Guid? ParentId { get; }

    /// <summary>
    /// Gets the period.
    /// </summary>
    RecurringPeriod Period { get; }

    /// <summary>
    /// Gets the publishing provider.
    /// </summary>
    IMailReportPublicationProviderPersistence PublicationProvider { get; }
}
