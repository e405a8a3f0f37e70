using System.Collections.Generic;
using System.Runtime.InteropServices;
using SelneNo;
using SelneNo.ImageOptions;

namespace GalnoRas.Signature.Options
{
	/// <summary>
	///     Represents options that control how to save an image in DICOM format.
	/// </summary>
	[ComVisible(false)]
	public sealed class DicomSaveOptions : ImageSaveOptions
	{
		/// <summary>
		/// There is no initializer or constructor, so XmpEntries stays null until assigned.
		/// </summary>
		private List<DicomXmpEntry> xmpEntries;

		/// <summary>
		///     Gets or sets XMP data entries
		/// </summary>
		public List<DicomXmpEntry> XmpEntries
		{
			get { return this.xmpEntries; }
			set { this.xmpEntries = value; }
		}
	}
}
