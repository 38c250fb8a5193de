/*
 * Holds the stored form of a mail publication provider: its default recurring period and a list of
 * recipients, each with an email, a name and a recurring period. The user record checks its email
 * and name but accepts a null recurring period.
 */
using System.Collections.ObjectModel;

namespace FendaVia.Em2s.Reporting
{
	internal sealed class MailReportPublicationProviderPersistence : IMailReportPublicationProviderPersistence
	{
		public MailReportPublicationProviderPersistence(RecurringPeriod deafultRecurringPeriod)
		{
			ValidationHelper.IsNotNull(deafultRecurringPeriod, nameof(deafultRecurringPeriod));

			this.DefaultRecurringPeriod = deafultRecurringPeriod;
			// The list starts empty and is filled by callers through the getter.
			this.Users = new Collection<IMailReportPublicationProviderUserPersistence>();
		}

		public RecurringPeriod DefaultRecurringPeriod
		{
			get;
		}

		public Collection<IMailReportPublicationProviderUserPersistence> Users
		{
			get;
		}
	}

	internal sealed class MailReportPublicationProviderUserPersistence : IMailReportPublicationProviderUserPersistence
	{
		public MailReportPublicationProviderUserPersistence(string email, string name, RecurringPeriod recurringPeriod)
		{
			ValidationHelper.IsNotNullOrWhiteSpace(email, nameof(email));
			ValidationHelper.IsNotNullOrWhiteSpace(name, nameof(name));

			this.Email = email;
			this.Name = name;
			this.RecurringPeriod = recurringPeriod;
		}

		public string Email { get; }

		public string Name { get; }

		public RecurringPeriod RecurringPeriod { get; }
	}
}
