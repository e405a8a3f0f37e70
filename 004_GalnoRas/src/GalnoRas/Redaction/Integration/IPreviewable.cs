using System.Runtime.InteropServices;
using GalnoRas.Redaction.Options;

namespace GalnoRas.Redaction.Integration
{
	/// <summary>
	/// Provides methods to generate document previews and obtain document information.
	/// </summary>
	[ComVisible(false)]
	public interface IPreviewable
	{
		/// <summary>
		/// Generates preview images of the document pages.
		/// </summary>
		/// <param name="previewOptions">The options to generate preview.</param>
		void GeneratePreview(PreviewOptions previewOptions);

		/// <summary>
		/// Gets the general information about the document.
		/// </summary>
		/// <returns>The document information.</returns>
		IDocumentInfo GetDocumentInfo();
	}
}
