using SelneNo.Internal.Bunch.Bytes;
using SelneNo.System.IO;

namespace SelneNo.FileFormats.Emf.EmfPlus.Records
{
    /// <summary>
    /// Represents an EMF+ Set Rendering Origin record.
    /// </summary>
    public sealed class EmfPlusSetRenderingOrigin : EmfPlusPropertyRecordType
    {
        #region Fields

        /// <summary>
        /// Both coordinates start at 0. They are full 32-bit ints, wider than the short origin in
        /// EmfPlusSetTsGraphics.
        /// </summary>
        private int mX;

        private int mY;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the x-coordinate of the rendering origin.
        /// </summary>
        public int X
        {
            get => mX;
            set => mX = value;
        }

        /// <summary>
        /// Gets or sets the y-coordinate of the rendering origin.
        /// </summary>
        public int Y
        {
            get => mY;
            set => mY = value;
        }

        #endregion
    }
}
