namespace GalnoRas.Parser.Legacy.Extractors
{
    /// <summary>
    /// Document properties.
    /// </summary>
    [System.Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public sealed class DocumentProperties : StructuredElementProperties
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DocumentProperties"/> class.
        /// </summary>
        public DocumentProperties()
            : base(StructuredElementType.Document)
        {
        }
    }
}
