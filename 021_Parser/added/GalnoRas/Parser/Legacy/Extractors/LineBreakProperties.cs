namespace GalnoRas.Parser.Legacy.Extractors
{
    /// <summary>
    /// Line break properties; a line break has no closing tag.
    /// </summary>
    [System.Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public sealed class LineBreakProperties : StructuredElementProperties
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LineBreakProperties"/> class.
        /// </summary>
        public LineBreakProperties()
            : base(StructuredElementType.LineBreak, true)
        {
        }
    }
}
