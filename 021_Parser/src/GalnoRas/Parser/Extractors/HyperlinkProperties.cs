namespace GalnoRas.Parser.Extractors
{
    /// <summary>
    /// Properties of hyperlink in structured documents, such as PDF or DOCX.
    /// </summary>
    public sealed class HyperlinkProperties : StructuredElementProperties
    {
        /// <summary>
        /// Set only through setLink, from the constructor.
        /// </summary>
        private string link;

        /// <summary>
        /// Initializes a new instance of the class <see cref="HyperlinkProperties"/>
        /// </summary>
        /// <param name="link">The target of the hyperlink</param>
        public HyperlinkProperties (string link) : base(StructuredElementType.Hyperlink)
        {
            // A null link is stored as an empty string, so Link never returns null; an empty Link
            // therefore covers both a missing and a blank target.
            setLink(link ?? string.Empty);
        }

        /// <summary>
        /// Gets the target of the hyperlink.
        /// </summary>
        public string Link
        {
            get { return this.link; }
        }
        private void setLink(string value)
        {
            this.link = value;
        }
    }
}
