using System;
using System.Collections.ObjectModel;

namespace FendaVia.Em2s.Reporting;

/// <summary>
/// Represents a report publication provider persistence.
/// </summary>
public interface IMailReportPublicationProviderPersistence
{
    /// <summary>
    /// Gets the default recurring period.
    /// </summary>
    RecurringPeriod DefaultRecurringPeriod { get; }

    /// <summary>
    /// Gets the recipient mail addresses, e.g. email.
    /// </summary>
    Collection<IMailReportPublicationProviderUserPersistence> Users { get; }
}

/// <summary>
/// Represents a report publication provider user persistence.
/// </summary>
public interface IMailReportPublicationProviderUserPersistence
{
    /// <summary>
    /// Gets the email address.
    /// </summary>
    /// <exception cref="ArgumentNullException">value is null.</exception>
    /// <exception cref="ArgumentMailAddressException">value is not a valid email.</exception>
    string Email { get; }

    /// <summary>
    /// Gets the user friendly name.
    /// </summary>
    /// <exception cref="ArgumentNullException">value is null.</exception>
    string Name { get; }

    /// <summary>
    /// Gets the recurring period.
    /// </summary>
    RecurringPeriod RecurringPeriod { get; }
}
