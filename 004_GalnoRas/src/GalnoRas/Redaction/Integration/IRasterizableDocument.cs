using System.IO;
using System.Runtime.InteropServices;
using GalnoRas.Redaction.Options;

namespace GalnoRas.Redaction.Integration
{
	/// <summary>
	/// Provides methods to save the document in rasterized form.
	/// </summary>
	[ComVisible(false)]
	public interface IRasterizableDocument
	{
		/// <summary>
		/// Saves the document to the stream as a rasterized document.
		/// </summary>
		/// <param name="output">The target stream.</param>
		void Rasterize(Stream output);

		/// <summary>
		/// Saves the document to the stream as a rasterized document using the specified options.
		/// </summary>
		/// <param name="output">The target stream.</param>
		/// <param name="options">The rasterization options.</param>
		void Rasterize(Stream output, RasterizationOptions options);
	}
}
