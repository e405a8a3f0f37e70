namespace SelneNo.FileFormats.OpenDocument.Objects.Graphic
{
    /// <summary>
    /// Represents a segment type with which the current path is closed.
    /// </summary>
    [Configuration(FormatKind.Odg2)]
    public class OdClosePath : OdGraphicObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="OdClosePath"/> class.
        /// </summary>
        [DefaultConstructor]
        internal OdClosePath() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="OdClosePath"/> class.
        /// </summary>
        /// <param name="parent">The parent.</param>
        public OdClosePath(OdObject parent) : base(parent)
        {
        }
    }
}
