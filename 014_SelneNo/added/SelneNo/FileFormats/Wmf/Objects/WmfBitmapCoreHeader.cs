namespace SelneNo.FileFormats.Wmf.Objects
{
    using SelneNo.FileFormats.Wmf.Consts;

    /// <summary>
    /// The 12-byte core header of a device-independent bitmap: 16-bit width and height, planes and bit count.
    /// </summary>
    public class WmfBitmapCoreHeader : WmfBitmapBaseHeader
    {
        private short width;
        private short height;
        private short planes;
        private DibBitCount bitCount;

        public short Width
        {
            get { return this.width; }
            set { this.width = value; }
        }

        public short Height
        {
            get { return this.height; }
            set { this.height = value; }
        }

        public short Planes
        {
            get { return this.planes; }
            set { this.planes = value; }
        }

        public DibBitCount BitCount
        {
            get { return this.bitCount; }
            set { this.bitCount = value; }
        }
    }
}
