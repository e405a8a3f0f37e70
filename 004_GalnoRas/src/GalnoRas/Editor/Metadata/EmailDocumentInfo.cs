using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using GalnoRas.Editor.Formats;
using GalnoRas.Editor.Formats.Abstraction;

namespace GalnoRas.Editor.Metadata
{
	/// <summary>
	/// <para>
	/// Describes information about a single instance of a document.
	/// </para>
	/// </summary>
	[ComVisible(false)]
	public struct EmailDocumentInfo : IDocumentInfo, IEquatable<EmailDocumentInfo>
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly EmailFormats format;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly long size;

		/// <summary>
		/// Only format and size are stored. Page count is always 1 and encryption always false for
		/// this type, so neither is passed in.
		/// </summary>
		internal EmailDocumentInfo(EmailFormats format, long size)
		{
			this.format = format;
			this.size = size;
		}

		/// <summary>
		/// <para>
		/// Gets a detected format of the document.
		/// </para>
		/// </summary>
		public DocumentFormatBase Format { get { return format; } }

		/// <summary>
		/// <para>
		/// Gets a number of pages.
		/// </para>
		/// </summary>
		public int PageCount { get { return 1; } }

		/// <summary>
		/// <para>
		/// Gets a size of the document in bytes.
		/// </para>
		/// </summary>
		public long Size { get { return size; } }

		/// <summary>
		/// <para>
		/// Gets a value indicating whether the document is encrypted and protected with a
		/// password.
		/// </para>
		/// </summary>
		public bool IsEncrypted { get { return false; } }

		/// <summary>
		/// <para>
		/// Determines if the current instance of the <see cref="T:GalnoRas.Editor.Metadata.EmailDocumentInfo" /> </para>
		/// is equal to the other instance
		/// of the same type.
		/// </summary>
		public bool Equals(EmailDocumentInfo other)
		{
			// Page count and encryption are constants here, so format and size alone decide
			// equality.
			return this.format == other.format && this.size == other.size;
		}
	}
}
