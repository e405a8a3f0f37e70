using System;

namespace GalnoRas.Comparison.Options
{
	/// <summary>
	/// The MetadataType
	/// </summary>
	public enum MetadataType
	{
		/// <summary>
		/// Array of metadata, with possibility to edit.
		/// </summary>
		Default,

		/// <summary>
		/// MetadataType for source document
		/// </summary>
		Source,

		/// <summary>
		/// MetadataType for target document
		/// </summary>
		Target,

		/// <summary>
		/// MetadataType for author of both documents
		/// </summary>
		FileAuthor
    }
}
