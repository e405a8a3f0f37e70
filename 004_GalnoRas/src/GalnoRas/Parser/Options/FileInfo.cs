/*
 * Holds a file's type, size and encrypted flag in readonly fields that an internal constructor
 * sets once, exposed through get-only properties.
 */
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace GalnoRas.Parser.Options
{
	[ComVisible(false)]
	public class FileInfo
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly FileType fileType;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly long size;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly bool isEncrypted;

		/// <summary>
		/// No checks are made, so a negative size is stored as given.
		/// </summary>
		internal FileInfo(FileType fileType, long size, bool isEncrypted)
		{
			this.fileType = fileType;
			this.size = size;
			this.isEncrypted = isEncrypted;
		}

		public FileType FileType => fileType;

		public long Size => size;

		public bool IsEncrypted => isEncrypted;
	}
}
