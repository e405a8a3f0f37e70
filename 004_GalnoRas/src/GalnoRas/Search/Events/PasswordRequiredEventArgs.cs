/*
 * Asks a subscriber for the password of a protected document. The document's full path is
 * read-only to subscribers. Password is the one value a handler writes back, as ExtractionHost
 * does with the reply it receives over its pipe.
 */
using System;
using System.Runtime.InteropServices;
using System.Diagnostics;
using GalnoRas.Search;
using GalnoRas.Search.Common;

namespace GalnoRas.Search.Events
{
	[ComVisible(false)]
	public class PasswordRequiredEventArgs : BaseIndexEventArgs
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string P_documentFullPath;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string E_password;

		internal PasswordRequiredEventArgs(Guid guid, string indexingPath, IndexStatus status, string documentFullPath)
			: base(guid, indexingPath, status)
		{
			this.SetDocumentFullPath(documentFullPath);
		}

		/// <summary>
		/// Gets the full path of document.
		/// </summary>
		public string DocumentFullPath
		{
			get { return this.P_documentFullPath; }
		}

		/// <summary>
		/// Internal, so only code inside the assembly can change the path after construction.
		/// </summary>
		internal void SetDocumentFullPath(string documentFullPath)
		{
			this.P_documentFullPath = documentFullPath;
		}

		/// <summary>
		/// Gets or sets password.
		/// </summary>
		public string Password
		{
			get { return this.E_password; }
			set { this.E_password = value; }
		}
	}
}
