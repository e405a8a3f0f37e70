using System.Runtime.InteropServices;

namespace GalnoRas.Search.Common
{
	/// <summary>
	/// Represents document source kind.
	/// </summary>
    [ComVisible(false)]
    public enum DocumentSourceKind
    {
		/// <summary>
		/// Document source is a file.
		/// </summary>
		File,

		/// <summary>
		/// Document source is a stream.
		/// </summary>
		Stream,

		/// <summary>
		/// Document source is a structure.
		/// </summary>
		Structure,

		/// <summary>
		/// Document source is a pre-extracted data.
		/// </summary>
		ExtractedData
    }
}
