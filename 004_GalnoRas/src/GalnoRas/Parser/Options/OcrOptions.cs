using System.Runtime.InteropServices;

namespace GalnoRas.Parser.Options
{
    /// <summary>
    /// Represents OCR options.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class OcrOptions
    {
        /// <summary>
        /// Represents OCR options.
        /// </summary>
        /// <param name="rectangle">The area on the page.</param>
        /// <param name="handler">The warning handler.</param>
        public OcrOptions(Data.Rectangle rectangle, OcrEventHandler handler)
        {
            // This overload leaves UseSpellChecker false.
            Rectangle = rectangle;
            Handler = handler;
        }

        /// <summary>
        /// Represents OCR options.
        /// </summary>
        /// <param name="rectangle">The area on the page.</param>
        /// <param name="handler">The warning handler.</param>
        /// <param name="useSpellCheker">Use spell checker.</param>
        public OcrOptions(Data.Rectangle rectangle, OcrEventHandler handler, bool useSpellCheker)
        {
            Rectangle = rectangle;
            Handler = handler;
            // Rectangle and Handler are stored as given, with no null checks.
            UseSpellChecker = useSpellCheker;
        }
        /// <summary>
        /// Gets the area on the page.
        /// </summary>
        public Data.Rectangle Rectangle { get; }

        /// <summary>
        /// Gets the warning handler.
        /// </summary>
        public OcrEventHandler Handler { get; }

        /// <summary>
        /// Gets value that indicates whether OCR engine will use spell checker or not.
        /// </summary>
        public bool UseSpellChecker { get; }
    }
}
