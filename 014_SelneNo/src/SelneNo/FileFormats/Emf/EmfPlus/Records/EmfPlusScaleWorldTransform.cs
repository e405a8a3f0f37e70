using SelneNo.FileFormats.Emf.EmfPlus.Consts;
using SelneNo.FileFormats.Emf.EmfPlus.Objects;

namespace SelneNo.FileFormats.Emf.EmfPlus.Records
{
    /// <summary>
    /// This record applies a scale on the world transform.
    /// </summary>
    public sealed class EmfPlusScaleWorldTransform : EmfPlusTerminalServerRecordType
    {
        /// <summary>
        /// Gets a value indicating whether [post multiplied matrix].
        /// </summary>
        public bool PostMultipliedMatrix => TestFlag(13);

        /// <summary>
        /// Horizontal scale factor; 1 leaves x unchanged and 0 collapses it.
        /// </summary>
        private float sx;

        /// <summary>
        /// Gets or sets the sx.
        /// </summary>
        public float Sx { get => this.sx; set => this.sx = value; }

        /// <summary>
        /// Vertical scale factor, applied on the side PostMultipliedMatrix (flag bit 13) selects.
        /// </summary>
        private float sy;

        /// <summary>
        /// Gets or sets the sy.
        /// </summary>
        public float Sy { get => this.sy; set => this.sy = value; }
    }
}
