namespace GalnoRas.Conversion.Integration.Ocr
{
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Runtime.InteropServices;
    using System.Text;

    /// <summary>
    /// Recognized image.
    /// </summary>
    [ComVisible(false)]
    public class RecognizedImage
    {
        /// <summary>
        /// The empty
        /// </summary>
        public static readonly RecognizedImage Empty = new RecognizedImage(new List<TextLine>());

        /// <summary>
        /// The lines
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly TextLine[] lines;

        /// <summary>
        /// The text
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly string text;

        /// <summary>
        /// Initializes a new instance of the <see cref="RecognizedImage"/> class.
        /// </summary>
        /// <param name="lines">The lines.</param>
        public RecognizedImage(IEnumerable<TextLine> lines)
        {
            // Copying into an array detaches the result from the caller's sequence. A null
            // argument throws in the List constructor.
            var linesList = new List<TextLine>(lines);
            this.lines = linesList.ToArray();

            var text = new StringBuilder();
            // This reads the Lines property, so lines must be assigned above before this loop
            // runs.
            foreach (var line in this.Lines)
            {
                foreach (var fragment in line.Fragments)
                {
                    text.Append(fragment.Text);
                }

                // Fragments are joined with no separator, and every line ends with a newline,
                // including the last. Lines "ab" and "c" give "ab", newline, "c", newline. No
                // lines give an empty string.
                text.AppendLine();
            }

            this.text = text.ToString();
        }

        /// <summary>
        /// Gets the lines.
        /// </summary>
        /// <value>
        /// The lines.
        /// </value>
        public TextLine[] Lines => this.lines;

        /// <summary>
        /// Gets the text.
        /// </summary>
        /// <value>
        /// The text.
        /// </value>
        public string Text => this.text;
    }
}
