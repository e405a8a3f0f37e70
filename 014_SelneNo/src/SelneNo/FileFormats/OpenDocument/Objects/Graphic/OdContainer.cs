namespace SelneNo.FileFormats.OpenDocument.Objects.Graphic
{
    /// <summary>
    /// Marked for the Odg2 format, like the other shapes here; both constructors hand parent
    /// handling to OdStyledObject.
    /// </summary>
    [Configuration(FormatKind.Odg2)]
    public class OdContainer : OdStyledObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="OdContainer" /> class.
        /// </summary>
        [DefaultConstructor]
        internal OdContainer() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="OdContainer"/> class.
        /// </summary>
        /// <param name="parent">The parent.</param>
        public OdContainer(OdObject parent) : base(parent)
        {
        }
    }
}
