namespace GalnoRas.Parser.Extractors
{
    /// <summary>
    /// Represents properties of the presentation slide.
    /// </summary>
    public sealed class SlideProperties : StructuredElementProperties
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SlideProperties"/> class.
        /// </summary>
        /// <param name="name">The name of the slide.</param>
        public SlideProperties(string name) : base(StructuredElementType.Slide)
        {
            // Null becomes an empty string, so Name is never null.
            this.Name = name ?? string.Empty;
        }

        /// <summary>
        /// Gets the name of the slide.
        /// </summary>
        public string Name { get; }
    }
}
