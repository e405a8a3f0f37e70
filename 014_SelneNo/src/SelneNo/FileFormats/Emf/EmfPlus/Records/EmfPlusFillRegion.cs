using SelneNo.FileFormats.Emf.EmfPlus.Consts;
using SelneNo.FileFormats.Emf.EmfPlus.Objects;

namespace SelneNo.FileFormats.Emf.EmfPlus.Records
{
    /// <summary>
    /// This record fills a region by using the brush that is pointed to by the brush ID of the brush index object.
    /// </summary>
    public sealed class EmfPlusFillRegion : EmfPlusDrawingRecordType
    {
        /// <summary>
        /// Gets or sets the object id.
        /// </summary>
        public byte ObjectId { get => GetLowerWord(); set => SetLowerWord(value); }
        /// <summary>
        /// Gets or sets a value indicating whether this instance is color.
        /// </summary>
        public bool IsColor { get => TestFlag(15); set => SetFlag(15, value); }

        /// <summary>
        /// Holds a packed color when IsColor (flag bit 15) is set, otherwise the index of a brush
        /// object.
        /// </summary>
        private int brushId;

        /// <summary>
        /// Gets or sets the brush id.
        /// </summary>
        public int BrushId { get => this.brushId; set => this.brushId = value; }
    }
}
