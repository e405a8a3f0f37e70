/*
 * Describes a presentation file type. It passes FileFormat.Presentation, the MIME type and the
 * extension to the base, and stores the concrete PresentationFormat in its value store.
 */
using GalnoRas.Metadata.Common;
using System.Runtime.InteropServices;

namespace GalnoRas.Metadata.Formats.Document
{
	/// <summary>
	/// Contains presentation document metadata.
	/// </summary>
	[ComVisible(false)]
	public class PresentationTypePackage : FileTypePackage
	{
		internal PresentationTypePackage(string mimeType, PresentationFormat presentationFormat, string fileExtension)
			: base(FileFormat.Presentation, mimeType, fileExtension)
		{
			PresentationFormat_set(presentationFormat);
		}

		/// <summary>
		/// Gets the document format.
		/// </summary>
		public PresentationFormat PresentationFormat
		{
			// Stored as an int under "PresentationFileFormat" and cast back to the enum, with 0
			// passed as the default.
			get { return (PresentationFormat)GetValue("PresentationFileFormat").ToStruct<int>(0); }
		}

		private void PresentationFormat_set(PresentationFormat value)
		{
			this.SetValue("PresentationFileFormat", (int)value);
		}
	}
}
