using System.IO;
using System.Runtime.InteropServices;

namespace GalnoRas.Redaction.Integration.Ocr
{
	/// <summary>
	/// Provides methods for OCR recognition of text.
	/// </summary>
	[ComVisible(false)]
	public interface IOcrConnector
	{
		/// <summary>
		/// Recognizes image in the specified stream.
		/// </summary>
		/// <param name="imageStream">The image stream to recognize text.</param>
		RecognizedImage Recognize(Stream imageStream);
	}
}
