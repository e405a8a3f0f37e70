using SelneNo.FileFormats.Emf.EmfPlus.Consts;
using SelneNo.FileFormats.Emf.EmfPlus.Objects;

namespace SelneNo.FileFormats.Emf.EmfPlus.Records
{
    /// <summary>
    /// This record updates the clipping region of the current EMF+ graphics context by offsetting the current clipping region
    /// </summary>
    public sealed class EmfPlusOffsetClip : EmfPlusClippingRecordType
    {
        /// <summary>
        /// Horizontal offset applied to the current clip region.
        /// </summary>
        private float dx;

        /// <summary>
        /// Gets or sets the dx.
        /// </summary>
        public float Dx { get => this.dx; set => this.dx = value; }
        /// <summary>
        /// Vertical offset applied to the current clip region.
        /// </summary>
        private float dy;

        /// <summary>
        /// Gets or sets the dy.
        /// </summary>
        public float Dy { get => this.dy; set => this.dy = value; }
    }
}
