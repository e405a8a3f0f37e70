using System.Runtime.InteropServices;

namespace GalnoRas.Search.Options
{
    /// <summary>
    /// Represents OCR connector interface.
    /// </summary>
    [ComVisible(false)]
    public interface IOcrConnector
    {
        /// <summary>
        /// Recognizes image in the specified stream.
        /// </summary>
        string Recognize(OcrContext context);
    }
}
