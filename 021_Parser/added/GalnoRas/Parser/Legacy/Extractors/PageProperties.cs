namespace GalnoRas.Parser.Legacy.Extractors
{
    /// <summary>
    /// Page properties.
    /// </summary>
    [System.Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public sealed class PageProperties : StructuredElementProperties
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PageProperties"/> class.
        /// </summary>
        public PageProperties()
            : base(StructuredElementType.Page)
        {
        }
    }
}
