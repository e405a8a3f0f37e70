/*
 * Holds flood-fill parameters: a color as a raw int and a start point as two separate coordinates.
 */
using SelneNo.FileFormats.Wmf.Objects;

namespace SelneNo.FileFormats.Wmf.Objects
{
    /// <summary>
    /// Defines flood fill.
    /// </summary>
    public class WmfFloodFill : WmfObject
    {
        private int fColorRef;

        public int ColorRef
        {
            get { return this.fColorRef; }
            set { this.fColorRef = value; }
        }

        /// <summary>
        /// Coordinates are 16-bit shorts, so a start point outside -32768 to 32767 cannot be stored
        /// here.
        /// </summary>
        private short fYStart;

        public short YStart
        {
            get { return this.fYStart; }
            set { this.fYStart = value; }
        }

        private short fXStart;

        public short XStart
        {
            get { return this.fXStart; }
            set { this.fXStart = value; }
        }
    }
}
