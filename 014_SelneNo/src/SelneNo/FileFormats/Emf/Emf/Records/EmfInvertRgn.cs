using SelneNo.Sources;

#pragma warning disable CS1591
namespace SelneNo.FileFormats.Emf.Emf.Records
{
    /// <summary>
    /// The <see cref="EmfInvertRgn"/> record corresponds to the <see cref="NativeMethods.InvertRgn"/> method, 
    /// and represents a logical <see cref="EmfStateRecordType"/> record.
    /// </summary>
    public sealed class EmfInvertRgn : EmfStateRecordType
    {
        /// <summary>
        /// Bounding rectangle in logical coordinates. It is kept separately from RgnData and is not
        /// derived from it.
        /// </summary>
        private Rectangle bounds;
        
        /// <summary>
        /// Byte count of RgnData as recorded. It is not checked against RgnData.Length.
        /// </summary>
        private int Size;
        
        /// <summary>
        /// Raw region bytes, unlike EmfFillRgn and EmfFrameRgn, which hold a parsed EmfRegionData.
        /// </summary>
        private byte[] rgnData;

        /// <summary>
        /// <para>A Rectangle object that defines, in logical coordinates, the bounding rectangle to fill.</para>
        /// </summary>
        public Rectangle Bounds
        {
            get
            {
                return bounds;
            }

            set
            {
                bounds = value;
            }
        }

        /// <summary>
        /// <para>The size of the region data in bytes.</para>
        /// </summary>
        public int RgnDataSize
        {
            get
            {
                return Size;
            }

            set
            {
                Size = value;
            }
        }

        /// <summary>
        /// <para>A byte array of the region data.</para>
        /// </summary>
        public byte[] RgnData
        {
            get
            {
                return rgnData;
            }

            set
            {
                rgnData = value;
            }
        }
    }
}
