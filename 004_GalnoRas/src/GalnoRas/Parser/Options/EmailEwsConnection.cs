/*
 * Describes an EWS mailbox connection by a required mailbox URI and an optional domain, with the
 * credentials kept by the base class.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace GalnoRas.Parser.Options
{
	[ComVisible(false)]
	public sealed class EmailEwsConnection : EmailConnection
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly string mailboxUri;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly string domain;

		public EmailEwsConnection(string mailboxUri, string domain, string userName, string password)
			: base(userName, password)
		{
			// Only the URI is checked, and a null or empty value throws here, while a null domain
			// is turned into an empty string below.
			if (string.IsNullOrEmpty(mailboxUri))
			{
				throw new ArgumentException("MailBox Uri can't be null or an empty string");
			}
			this.mailboxUri = mailboxUri;
			this.domain = domain ?? string.Empty;
		}

		public string MailboxUri => mailboxUri;

		public string Domain => domain;
	}
}
