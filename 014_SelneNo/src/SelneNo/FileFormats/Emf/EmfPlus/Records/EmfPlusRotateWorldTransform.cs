using SelneNo.FileFormats.Emf.EmfPlus.Consts;
using SelneNo.FileFormats.Emf.EmfPlus.Objects;

namespace SelneNo.FileFormats.Emf.EmfPlus.Records
{
    /// <summary>
    /// This record applies a rotation on the world transform.
    /// </summary>
    public sealed class EmfPlusRotateWorldTransform : EmfPlusTerminalServerRecordType
    {
        /// <summary>
        /// Gets a value indicating whether [post multiplied matrix].
        /// </summary>
        public bool PostMultipliedMatrix => TestFlag(13);

        /// <summary>
        /// Rotation applied to the world transform, before or after it depending on
        /// PostMultipliedMatrix (flag bit 13).
        /// </summary>
        private float angle;

        /// <summary>
        /// Gets or sets the angle.
        /// </summary>
        public float Angle { get => this.angle; set => this.angle = value; }
    }
}
