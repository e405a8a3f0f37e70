using SelneNo.FileFormats.Emf.Emf.Objects;
using SelneNo.Sources;

#pragma warning disable CS1591
namespace SelneNo.FileFormats.Emf.Emf.Records
{
    /// <summary>
    /// The <see cref="EmfFrameRgn"/> record corresponds to the <see cref="NativeMethods.FrameRgn"/> method, 
    /// and represents a logical <see cref="EmfDrawingRecordType"/> record.
    /// </summary>
    public sealed class EmfFrameRgn : EmfDrawingRecordType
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
        /// Width and Height are separate, so the vertical and horizontal frame strokes can differ
        /// in thickness.
        /// </summary>
        private int width;
        private int height;
        /// <summary>
        /// The parsed region whose outline is framed. Its size in bytes is carried separately in
        /// RgnDataSize.
        /// </summary>
        private EmfRegionData rgnData;

        /// <summary>
        /// <para>The Rectangle object, in logical coordinates, that defines the bounding rectangle of the region to be framed.</para>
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
        /// <para>An unsigned integer index that represents a graphics brush in the EMF object table.</para>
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
        /// <para>The width of vertical brush strokes, in logical coordinates.</para>
        /// </summary>
        public int Width
        {
            get
            {
                return width;
            }

            set
            {
                width = value;
            }
        }

        /// <summary>
        /// <para>The height of horizontal brush strokes, in logical coordinates.</para>
        /// </summary>
        public int Height
        {
            get
            {
                return height;
            }

            set
            {
                height = value;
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
