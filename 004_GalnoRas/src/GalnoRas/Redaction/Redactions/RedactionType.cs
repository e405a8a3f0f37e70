using System.Runtime.InteropServices;

namespace GalnoRas.Redaction.Redactions
{
	/// <summary>
	/// Represents the redaction types available in the different file formats.
	/// </summary>
	[ComVisible(false)]
	public enum RedactionType
	{
		/// <summary>
		/// Text type.
		/// Represents any text in the document.
		/// </summary>
		Text,

		/// <summary>
		/// Metadata type.
		/// Represents any metadata in the document.
		/// </summary>
		Metadata,

		/// <summary>
		/// Annotation type.
		/// Represents any annotation changes in the document, e.g. comments, notes, revisions.
		/// </summary>
		Annotation,

		/// <summary>
		/// Image area type.
		/// Represents any area on the image in the document.
		/// </summary>
		ImageArea,

		/// <summary>
		/// Page type.
		/// Represents a pages in the document.
		/// </summary>
		Page,
	}
}
