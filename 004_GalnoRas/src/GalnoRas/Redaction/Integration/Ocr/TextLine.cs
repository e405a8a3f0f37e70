using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace GalnoRas.Redaction.Integration.Ocr
{
    /// <summary>
    ///     Represents an OCR text line
    /// </summary>
    [ComVisible(false)]
    public class TextLine
    {
        /// <summary>
        /// Filled only in the constructor. Readers get a new array copy on each Fragments access.
        /// </summary>
        private readonly List<TextFragment> fragments;

        /// <summary>
        ///     Initializes a new instance of the
        ///     <see cref="TextLine"/>
        ///     class
        /// </summary>
        /// <param name="fragments">
        ///     The fragments
        /// </param>
        public TextLine(IEnumerable<TextFragment> fragments)
        {
            // The fragments are copied, so the caller's sequence can change afterwards. A null
            // argument makes AddRange throw.
            this.fragments = new List<TextFragment>();
            this.fragments.AddRange(fragments);
        }

        /// <summary>
        ///     Gets the fragments.
        /// </summary>
        public TextFragment[] Fragments => this.fragments.ToArray();

        /// <summary>
        ///     Returns a <see cref="string" /> that represents this instance.
        /// </summary>
        /// <returns>
        ///     A <see cref="string" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // Fragments are joined with false as the second argument, whereas RecognizedImage
            // joins lines with true.
            return ImageRedactionHelper.JoinItems(this.fragments, false);
        }
    }
}
