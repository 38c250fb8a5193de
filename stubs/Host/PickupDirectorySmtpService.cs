// Stand-in for the host program's mail service: instead of sending, it writes each message as an
// .eml file into a pickup folder, where it can be opened and read.
using FendaVia.Em2s.Net.Mail;
using MimeKit;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace Host
{
	public class PickupDirectorySmtpService : ISmtpService
	{
		public PickupDirectorySmtpService(string pickupDirectory)
		{
			this.PickupDirectory = pickupDirectory;
		}

		/// <summary>
		/// The folder the messages are written into; it is created when missing.
		/// </summary>
		public string PickupDirectory { get; }

		public async Task SendAsync(IEnumerable<MimeMessage> messages)
		{
			Directory.CreateDirectory(this.PickupDirectory);
			foreach (var message in messages)
			{
				await message.WriteToAsync(Path.Combine(this.PickupDirectory, $"{Guid.NewGuid():N}.eml")).ConfigureAwait(false);
			}
		}
	}
}
