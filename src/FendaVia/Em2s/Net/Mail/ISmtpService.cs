using MimeKit;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace FendaVia.Em2s.Net.Mail
{
	/// <summary>
	/// The host program's mail service.
	/// </summary>
	public interface ISmtpService
	{
		/// <summary>
		/// Sends every message to the recipients it is addressed to.
		/// </summary>
		Task SendAsync(IEnumerable<MimeMessage> messages);
	}
}
