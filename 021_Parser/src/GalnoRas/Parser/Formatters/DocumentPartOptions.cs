namespace GalnoRas.Parser.Formatters
{
    /// <summary>
    /// Represents a text format options for the given document part.
    /// </summary>
    public sealed partial class DocumentPartOptions
    {
        private readonly int? maxWidth;
        private readonly int tabSize;
        private readonly string style;
        private readonly bool isInline;

        /// <summary>
        /// Initializes new instance of the <see cref="DocumentPartOptions"/> class.
        /// </summary>
        /// <param name="maxWidth">Maximum width.</param>
        /// <param name="tabSize">Tabulation symbols count.</param>
        /// <param name="style">Style.</param>
        /// <param name="isInline">Is text inline style enabled.</param>
        public DocumentPartOptions(int? maxWidth, int? tabSize, string style, bool isInline)
        {
            this.maxWidth = maxWidth;
            this.tabSize = tabSize.HasValue ? tabSize.Value : 2;
            this.style = style;
            this.isInline = isInline;
        }

        /// <summary>
        /// An instance of default text format options for any document part.
        /// </summary>
        public static readonly DocumentPartOptions Empty = new DocumentPartOptions(null, null, null, false);

        /// <summary>
        /// An instance of default text format options for inline the document part.
        /// </summary>
        public static readonly DocumentPartOptions Inline = new DocumentPartOptions(null, 2, null, true);
  
        /// <summary>
        /// Gets the maximum width.
        /// </summary>
        /// <value>
        /// The maximum width.
        /// </value>
        public int? MaxWidth
        {
            get { return this.maxWidth; }
        }

        /// <summary>
        /// Gets the tabulation symbols count.
        /// </summary>
        /// <value>
        /// The tabulation symbols count.
        /// </value>
        public int TabSize
        {
            get { return this.tabSize; }
        }

        /// <summary>
        /// Gets the style.
        /// </summary>
        public string Style
        {
            get { return this.style; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is inline.
        /// </summary>
        public bool IsInline
        {
            get { return this.isInline; }
        }
    }
}
