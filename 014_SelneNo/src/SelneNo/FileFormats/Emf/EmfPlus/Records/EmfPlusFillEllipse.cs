using SelneNo.FileFormats.Emf.EmfPlus.Consts;
using SelneNo.FileFormats.Emf.EmfPlus.Objects;

namespace SelneNo.FileFormats.Emf.EmfPlus.Records
{
    /// <summary>
    /// This record defines a filled ellipse. The ellipse is filled by using the brush that is pointed to by the brush ID of the brush index object.
    /// </summary>
    public sealed class EmfPlusFillEllipse : EmfPlusDrawingRecordType
    {
        /// <summary>
        /// Gets or sets a value indicating whether this instance is color.
        /// </summary>
        public bool IsColor { get => TestFlag(15); set => SetFlag(15, value); }
        /// <summary>
        /// Gets or sets a value indicating whether this instance is compressed.
        /// </summary>
        public bool IsCompressed { get => TestFlag(14); set => SetFlag(14, value); }

        /// <summary>
        /// Holds a packed color rather than an object-table index when IsColor (flag bit 15) is
        /// set.
        /// </summary>
        private int brushId;

        /// <summary>
        /// Gets or sets the brush id.
        /// </summary>
        public int BrushId { get => this.brushId; set => this.brushId = value; }
        /// <summary>
        /// Kept as floats even when IsCompressed (flag bit 14) marks the stored rectangle as 16-bit
        /// integer coordinates.
        /// </summary>
        private RectangleF rectData;

        /// <summary>
        /// Gets or sets the rect data.
        /// </summary>
        public RectangleF RectData { get => this.rectData; set => this.rectData = value; }
    }
}
