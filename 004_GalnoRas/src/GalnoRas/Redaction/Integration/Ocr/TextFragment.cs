using System.Drawing;
using System.Runtime.InteropServices;

namespace GalnoRas.Redaction.Integration.Ocr
{
    /// <summary>
    ///     Represents a text fragment.
    /// </summary>
    [ComVisible(false)]
    public class TextFragment
    {
        /// <summary>
        ///     Initializes a new instance of the
        ///     <see cref="TextFragment"/>
        ///     class
        /// </summary>
        /// <param name="text">
        ///     The text
        /// </param>
        /// <param name="rectangle">
        ///     The rectangle
        /// </param>
        public TextFragment(string text, Rectangle rectangle)
        {
            // Text is stored as given, null included, and ToString then returns null.
            this.Text = text;
            // Rectangle is a struct, so the stored bounds are a copy. Later changes to the
            // caller's value do not affect them.
            this.Rectangle = rectangle;
        }

        /// <summary>
        ///     Gets the found text fragment
        /// </summary>
        public string Text { get; private set; }

        /// <summary>
        ///     Gets the bounding rectangle of the fragment.
        /// </summary>
        public Rectangle Rectangle { get; private set; }

        /// <summary>
        ///     Returns a <see cref="string" /> that represents this instance.
        /// </summary>
        /// <returns>
        ///     A <see cref="string" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            return this.Text;
        }
    }
}
