/*
 * Describes a POP server connection by host and port, with the credentials kept in the base class,
 * matching the IMAP type field for field.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace GalnoRas.Parser.Options
{
	[ComVisible(false)]
	public sealed class EmailPopConnection : EmailConnection
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly string host;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly int port;

		public EmailPopConnection(string host, int port, string userName, string password)
			: base(userName, password)
		{
			// A null or empty host throws, and the port is stored unchecked.
			if (string.IsNullOrEmpty(host))
			{
				throw new ArgumentException("Host can't be null or an empty string.");
			}
			this.host = host;
			this.port = port;
		}

		public string Host => host;

		public int Port => port;
	}
}
