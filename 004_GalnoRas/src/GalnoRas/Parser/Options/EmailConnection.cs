/*
 * Holds the user name and password that each concrete email connection type passes up through its
 * constructor.
 */
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace GalnoRas.Parser.Options
{
	[ComVisible(false)]
	public abstract class EmailConnection
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly string userName;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly string password;

		protected EmailConnection(string userName, string password)
		{
			// Null becomes an empty string, so UserName and Password never return null.
			this.userName = userName ?? string.Empty;
			this.password = password ?? string.Empty;
		}

		public string UserName => userName;

		public string Password => password;
	}
}
