namespace SelneNo.FileFormats.OpenDocument.Objects.Graphic
{
    /// <summary>
    /// Represents circle.
    /// </summary>
    [Configuration(FormatKind.Odg2)]
    public class OdCircle : OdAngleEllipse
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="OdCircle"/> class.
        /// </summary>
        [DefaultConstructor]
        internal OdCircle() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="OdCircle"/> class.
        /// </summary>
        /// <param name="parent">The parent.</param>
        public OdCircle(OdObject parent) : base(parent)
        {
        }
    }
}
