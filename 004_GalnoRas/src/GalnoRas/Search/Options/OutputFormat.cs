using System.Runtime.InteropServices;

namespace GalnoRas.Search.Options
{
	/// <summary>
	/// Specifies the possible output data formats.
	/// </summary>
	[ComVisible(false)]
    public enum OutputFormat
    {
		/// <summary>
		/// Specifies the structured output format that represents document content, fields and metadata in HTML format.
		/// </summary>
        Html,

		/// <summary>
		/// Specifies the structured output format that represents document content, fields and metadata in text format.
		/// </summary>
        PlainText
    }
}
