namespace GalnoRas.Parser.Extractors
{
    /// <summary>
    /// Provides the properties and the text of a text element.
    /// </summary>
    public sealed class StructuredTextEventArgs : StructuredEventArgs<TextProperties>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="StructuredTextEventArgs"/> class.
        /// </summary>
        /// <param name="properties">The text properties.</param>
        /// <param name="text">The text.</param>
        public StructuredTextEventArgs(TextProperties properties, string text)
            : base(properties)
        {
            this.Text = text;
        }

        /// <summary>
        /// Gets the text.
        /// </summary>
        public string Text { get; }
    }
}
