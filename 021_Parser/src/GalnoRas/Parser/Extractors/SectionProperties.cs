namespace GalnoRas.Parser.Extractors
{
    /// <summary>
    /// Represents properties of the document section.
    /// </summary>
    public sealed class SectionProperties : StructuredElementProperties
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SectionProperties"/> class.
        /// </summary>
        /// <param name="name">The name of the section.</param>
        public SectionProperties(string name) : base(StructuredElementType.Section)
        {
            // Null becomes an empty string, so Name is never null.
            this.Name = name ?? string.Empty;
        }

        /// <summary>
        /// Gets the name of the section.
        /// </summary>
        public string Name { get; }
    }
}
