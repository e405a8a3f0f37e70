using SelneNo.FileFormats.Emf.Emf.Objects;
using SelneNo.Sources;

#pragma warning disable CS1591
namespace SelneNo.FileFormats.Emf.Emf.Records
{
    /// <summary>
    /// The <see cref="EmfFillRgn"/> record corresponds to the <see cref="NativeMethods.FillRgn"/> method, 
    /// and represents a logical <see cref="EmfDrawingRecordType"/> record.
    /// </summary>
    public sealed class EmfFillRgn : EmfDrawingRecordType
    {
        /// <summary>
        /// Bounding rectangle of the region, in logical coordinates. It is kept separately from
        /// RgnData and is not derived from it.
        /// </summary>
        private Rectangle bounds;
        /// <summary>
        /// Byte count of the region data as recorded. The setter does not compare it with RgnData,
        /// so update both together.
        /// </summary>
        private int Size;
        /// <summary>
        /// An index into the object table, not a brush. It only resolves against objects created by
        /// earlier records.
        /// </summary>
        private int ihBrush;
        /// <summary>
        /// The parsed region to fill. Its size in bytes is carried separately in RgnDataSize.
        /// </summary>
        private EmfRegionData rgnData;

        /// <summary>
        /// <para>A RectL object that defines, in logical coordinates, the bounding rectangle of the region 
        /// that is filled with the brush that is defined by the <see cref="IhBrush"/> field.</para>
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
        /// <para>An unsigned integer index that represents a graphics brush in the EMF brush object table.</para>
        /// </summary>
        public int IhBrush
        {
            get
            {
                return ihBrush;
            }

            set
            {
                ihBrush = value;
            }
        }

        /// <summary>
        /// <para>A byte array that contains the region data.</para>
        /// </summary>
        public EmfRegionData RgnData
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
