using SelneNo.FileFormats.OpenDocument.Objects.Brush;

namespace SelneNo.FileFormats.OpenDocument.Objects.Pen
{
    /// <summary>
    /// Pen settings for OpenDocument drawings; all three members are serialized.
    /// </summary>
    [Configuration(FormatKind.Object)]
    public class OdPen
    {
        /// <summary>
        /// Gets or sets the pen style.
        /// </summary>
        /// <value>
        /// The pen style.
        /// </value>
        [Serialized]
        public OdPenStyle PenStyle { get; set; }

        /// <summary>
        /// Gets or sets the pen brush.
        /// </summary>
        /// <value>
        /// The brush.
        /// </value>
        [Serialized]
        public OdBrush Brush { get; set; }

        /// <summary>
        /// Gets or sets the width.
        /// </summary>
        /// <value>
        /// The width.
        /// </value>
        [Serialized]
        public int Width { get; set; }
    }
}
