using System.Runtime.InteropServices;

namespace GalnoRas.Redaction.Integration
{
	/// <summary>
	/// Provides methods to work with documents metadata.
	/// </summary>
	[ComVisible(false)]
	public interface IMetadataAccess
	{
		/// <summary>
		/// Gets the document metadata.
		/// </summary>
		/// <returns>Metadata items.</returns>
		MetadataCollection GetMetadata();

		/// <summary>
		/// Changes document metadata property by name.
		/// </summary>
		/// <param name="metadataItem">The metadata item to change.</param>
		RedactionResult ChangeMetadata(MetadataItem metadataItem);
	}
}
