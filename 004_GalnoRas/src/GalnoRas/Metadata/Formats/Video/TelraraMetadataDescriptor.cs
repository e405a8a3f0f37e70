using System;
using System.Globalization;
using GalnoRas.Metadata.Common;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace GalnoRas.Metadata.Formats.Video
{
	/// <summary>
	/// Metadata descriptor representation.
	/// </summary>
	[ComVisible(false)]
	public sealed class TelraraMetadataDescriptor : TelraraBaseDescriptor
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly string language;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly ushort streamNumber;

		/// <summary>
		/// The composite name makes descriptors that share a name unique per language and stream.
		/// The collection keys entries by that name.
		/// </summary>
		internal TelraraMetadataDescriptor(ContainerItem2 metadataDescriptor, string language)
			: base(GetName(metadataDescriptor, language), metadataDescriptor.GetMetadataType(), metadataDescriptor.GetAccessLevels())
		{
			this.language = language;
			this.streamNumber = metadataDescriptor.GetStreamNumber();
			// OriginalName keeps the plain name, because Name carries the language and stream
			// suffix.
			SetOriginalName(metadataDescriptor.GetName());
		}

		/// <summary>
		/// Gets the language tag of described descriptor.
		/// </summary>
		/// <value>String value.</value>
		public string Language => language;

		/// <summary>
		/// Gets the unique identifier of the stream, used to reference the same stream in Data Object.
		/// </summary>
		/// <value>Integral value greater than 0.</value>
		public ushort StreamNumber => streamNumber;

		/// <summary>
		/// Gets the actual name of metadata item before calling save/export operations.
		/// </summary>
		/// <value>String value.</value>
		public string OriginalName { get; private set; }

		private void SetOriginalName(string value)
		{
			OriginalName = value;
		}

		private static string GetName(ContainerItem2 metadataDescriptor, string language)
		{
			// For example, "Title", "en-us" and stream 2 give "Title|en-us|2", and a null language
			// gives "Title||2". Invariant culture keeps the number format independent of the
			// current culture.
			return string.Format(CultureInfo.InvariantCulture, "{0}|{1}|{2}", metadataDescriptor.GetName(), language, metadataDescriptor.GetStreamNumber());
		}
	}
}
