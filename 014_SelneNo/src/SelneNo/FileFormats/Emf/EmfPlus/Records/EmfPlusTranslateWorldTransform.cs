using SelneNo.Internal.Bunch.Bytes;
using SelneNo.System.IO;

namespace SelneNo.FileFormats.Emf.EmfPlus.Records
{
    /// <summary>
    /// Represents an EMF+ Translate World Transform record. This record is equivalent to the following sequence of three EMF+ Multiply World Transform records.
    /// </summary>
    public sealed class EmfPlusTranslateWorldTransform : EmfPlusTerminalServerRecordType
    {
        #region Fields

        /// <summary>
        /// Dx and Dy default to 0, which is a translation that leaves the world transform
        /// unchanged. Whether it is applied before or after the current transform comes from bit 13
        /// of Flags, not from these fields.
        /// </summary>
        private float mDX;

        private float mDY;

        #endregion

        #region Properties

        /// <summary>
        /// Indicates whether the PostMultipliedMatrix object is post-multiplied in the normal way.
        /// </summary>
        public bool PostMultipliedMatrix => GetBit(13);

        /// <summary>
        /// Gets or sets the horizontal translation.
        /// </summary>
        public float Dx
        {
            get => mDX;
            set => mDX = value;
        }

        /// <summary>
        /// Gets or sets the vertical translation.
        /// </summary>
        public float Dy
        {
            get => mDY;
            set => mDY = value;
        }

        #endregion
    }
}
