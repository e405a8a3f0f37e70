using System.IO;

namespace GalnoRas.Conversion.Integration.Ocr
{
    /// <summary>
    /// Describes functionality for processing OCR text data from image document.
    /// </summary>
    public interface IOcrConnector
    {
        /// <summary>
        /// Recognizes one image stream and returns the result as a RecognizedImage.
        /// </summary>
        RecognizedImage Recognize(Stream imageStream);
    }
}
