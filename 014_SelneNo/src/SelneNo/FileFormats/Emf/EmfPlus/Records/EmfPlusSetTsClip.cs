using System.Drawing;
using SelneNo.Internal.Bunch.Bytes;
using SelneNo.System.IO;

namespace SelneNo.FileFormats.Emf.EmfPlus.Records
{
    /// <summary>
    /// Represents an EMF+ Set Terminal Server Clip record. This record performs the same function as the EMF record EMR_EXTSELECTCLIPRGN.
    /// </summary>
    public sealed class EmfPlusSetTsClip : EmfPlusTerminalServerRecordType
    {
        #region Fields

        /// <summary>
        /// This is null until assigned. Setting it leaves Flags alone, so NumRects and Compressed
        /// can differ from this array's length and form. Flags 0x8003 reads as three compressed
        /// rectangles.
        /// </summary>
        private Rectangle[] mRects;

        #endregion

        #region Properties

        /// <summary>
        /// Indicates whether the rectangles are uncompressed or compressed.
        /// </summary>
        public bool Compressed => (this.Flags & 0x8000) != 0;

        /// <summary>
        /// Gets a value indicating the number of 32-bit integer rectangle definition pairs that are in the Rects object at the end of this record.
        /// </summary>
        public short NumRects => (short)(this.Flags & 0x7FFF);

        /// <summary>
        /// Gets or sets an array of rectangles that can be uncompressed or compressed, as defined by the Compressed field of the Flags property. The rectangles are device units.
        /// </summary>
        public Rectangle[] Rects
        {
            get => mRects;
            set => mRects = value;
        }

        #endregion
    }
}
