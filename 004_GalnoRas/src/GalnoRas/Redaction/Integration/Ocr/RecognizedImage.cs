using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace GalnoRas.Redaction.Integration.Ocr
{
    /// <summary>
    ///     Contains OCR operation result
    /// </summary>
    [ComVisible(false)]
    public class RecognizedImage
    {
        /// <summary>
        /// Filled only in the constructor. Readers get a new array copy on each Lines access.
        /// </summary>
        private readonly List<TextLine> lines;

        /// <summary>
        ///     Initializes a new instance of the
        ///     <see cref="RecognizedImage"/>
        ///     class
        /// </summary>
        /// <param name="lines">
        ///     The lines
        /// </param>
        public RecognizedImage(IEnumerable<TextLine> lines)
        {
            // The lines are copied, so later changes to the caller's sequence do not reach this
            // result. A null argument makes AddRange throw.
            this.lines = new List<TextLine>();
            this.lines.AddRange(lines);
        }

        /// <summary>
        ///     Gets the text.
        /// </summary>
        public string Text => ImageRedactionHelper.JoinItems(this.lines, true);

        /// <summary>
        ///     Gets the array of lines in the detected text.
        /// </summary>
        public TextLine[] Lines => this.lines.ToArray();

        /// <summary>
        ///     Returns a <see cref="string" /> that represents this instance.
        /// </summary>
        /// <returns>
        ///     A <see cref="string" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // Same text as Text, joined across all lines.
            return this.Text;
        }
    }
}
