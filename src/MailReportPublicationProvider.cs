/*
 * Publishes a generated report by mail. PublishAsync wraps the report content as a single
 * attachment, pairs it with a fixed plain-text body, builds one message per configured user, and
 * passes the whole batch to the SMTP service taken from the publication context. The user list is
 * the provider's own mutable collection and is read at publish time.
 * MailReportPublicationProviderUser holds each recipient's address, name and optional recurring
 * period.
 */
using MimeKit;
using FendaVia.Em2s.Net.Mail;
using FendaVia.Em2s.Reporting.TimeSeries;
using System.Collections.ObjectModel;
using System.IO;
using System.Threading.Tasks;

namespace FendaVia.Em2s.Reporting
{
	public class MailReportPublicationProvider : IReportPublicationProvider
	{
		private const string AttachmentName = "Report";
		private readonly RecurringPeriod defaultRecurringPeriod;
		private readonly Collection<MailReportPublicationProviderUser> users;

		public MailReportPublicationProvider(RecurringPeriod defaultRecurringPeriod)
		{
			ValidationHelper.IsNotNull(defaultRecurringPeriod, nameof(defaultRecurringPeriod));

			this.defaultRecurringPeriod = defaultRecurringPeriod;
			this.users = new Collection<MailReportPublicationProviderUser>();
		}

		public RecurringPeriod DefaultRecurringPeriod
		{
			get
			{
				return this.defaultRecurringPeriod;
			}
		}

		public Collection<MailReportPublicationProviderUser> Users
		{
			get
			{
				return this.users;
			}
		}

		public async Task PublishAsync(IReportPublicationContext publicationContext)
		{
			ValidationHelper.IsNotNull(publicationContext, nameof(publicationContext));

			// Disposed once every message has been sent.
			using var reportStream = publicationContext.GenerationResult.Open();
			// The MIME type and the file extension both come from the report format.
			// Path.ChangeExtension turns "Report" with an extension of "xlsx" into "Report.xlsx".
			var attachment = new MimePart(new ContentType(publicationContext.GenerationResult.ReportFormat.PrimaryType, publicationContext.GenerationResult.ReportFormat.SubType))
			{
				Content = new MimeContent(reportStream, ContentEncoding.Default),
				ContentDisposition = new ContentDisposition(ContentDisposition.Attachment),
				ContentTransferEncoding = ContentEncoding.Base64,
				FileName = Path.ChangeExtension(MailReportPublicationProvider.AttachmentName, publicationContext.GenerationResult.ReportFormat.GetFileExtension()),
			};

			var bodyPart = new TextPart("plain")
			{
				Text = ReportingUIResources.ReportMailBody,
			};

			// This one multipart instance becomes the body of every message.
			var multipart = new Multipart("mixed");
			multipart.Add(bodyPart);
			multipart.Add(attachment);

			var messages = new Collection<MimeMessage>();
			// Every user in the collection gets a message; no user's recurring period is consulted
			// here.
			foreach (var user in this.users)
			{
				var message = new MimeMessage();
				// An address that fails to parse is skipped silently, so that user's message is
				// still added to the batch with an empty To list.
				if (InternetAddress.TryParse(user.Email, out var address))
				{
					message.To.Add(address);
				}

				message.Subject = ReportingUIResources.ReportSubject;
				message.Body = multipart;

				messages.Add(message);
			}

			var smtpBroker = publicationContext.GetService<ISmtpService>();
			// All messages go to the service in a single SendAsync call.
			await smtpBroker.SendAsync(messages).ConfigureAwait(false);
		}
	}

	public class MailReportPublicationProviderUser
	{
		private readonly string email;
		private readonly string name;

		public MailReportPublicationProviderUser(string email, string name, RecurringPeriod recurringPeriod)
		{
			ValidationHelper.IsNotNullOrWhiteSpace(email, nameof(email));
			ValidationHelper.IsNotNullOrWhiteSpace(name, nameof(name));
			ValidationHelper.IsNotNull(recurringPeriod, nameof(recurringPeriod));

			this.email = email;
			this.name = name;
			this.RecurringPeriod = recurringPeriod;
		}

		/// <summary>
		/// This overload leaves RecurringPeriod null, whereas the three-argument constructor
		/// rejects a null period.
		/// </summary>
		public MailReportPublicationProviderUser(string email, string name)
		{
			ValidationHelper.IsNotNullOrWhiteSpace(email, nameof(email));
			ValidationHelper.IsNotNullOrWhiteSpace(name, nameof(name));

			this.email = email;
			this.name = name;
		}

		public string Email
		{
			get
			{
				return this.email;
			}
		}

		public string Name
		{
			get
			{
				return this.name;
			}
		}

		public RecurringPeriod RecurringPeriod
		{
			get;
		}
	}
}
