namespace GalnoRas.Conversion.Integration.Ocr
{
    using System.Diagnostics;
    using System.Drawing;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Represents the fragment of text with recognized characters.
    /// </summary>
    [ComVisible(false)]
    public class TextFragment
    {
        /// <summary>
        /// The rectangle of image
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly Rectangle rectangle;

        /// <summary>
        /// The text actually recognized
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly string text;

        /// <summary>
        /// Initializes a new instance of the <see cref="TextFragment"/> class.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="rectangle">The rectangle.</param>
        public TextFragment(string text, Rectangle rectangle)
        {
            // The text is stored as given. Null is not rejected here.
            this.text = text;
            // Rectangle is a struct, so this stores a copy. Later changes to the caller's value do
            // not affect the fragment.
            this.rectangle = rectangle;
        }

        /// <summary>
        /// Gets the rectangle.
        /// </summary>
        /// <value>
        /// The rectangle.
        /// </value>
        public Rectangle Rectangle => this.rectangle;

        /// <summary>
        /// Gets the text.
        /// </summary>
        /// <value>
        /// The text.
        /// </value>
        public string Text => this.text;
    }
}
