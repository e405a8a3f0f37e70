/*
 * Carries one external resource request: its URI plus two settable results, a Skipped flag and a
 * Data byte array, which start as false and null.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace GalnoRas.Parser.Options
{
	[ComVisible(false)]
	public sealed class ExternalResourceLoadingArgs
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string uri;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool skipped;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private byte[] data;

		public ExternalResourceLoadingArgs(string uri)
		{
			// Only the constructor checks the URI, and the Uri setter later stores any value, null
			// included.
			if (string.IsNullOrEmpty(uri))
			{
				throw new ArgumentException("The value can't be null or empty string.", "uri");
			}
			Uri = uri;
			Skipped = false;
			Data = null;
		}

		public string Uri
		{
			get
			{
				return uri;
			}
			set
			{
				uri = value;
			}
		}

		public bool Skipped
		{
			get
			{
				return skipped;
			}
			set
			{
				skipped = value;
			}
		}

		public byte[] Data
		{
			get
			{
				return data;
			}
			set
			{
				data = value;
			}
		}
	}
}
