using SelneNo.Sources;

#pragma warning disable CS1591
namespace SelneNo.FileFormats.Emf.Emf.Records
{
    /// <summary>
    /// The <see cref="EmfGlsBoundedRecord"/> record represents an enhanced metafile OpenGL bounded record 
    /// that specifies an enhanced metafile logical OpenGL record.
    /// </summary>
    public sealed class EmfGlsBoundedRecord : EmfOpenGlRecordType
    {
        /// <summary>
        /// Bounds are device-independent metafile coordinates, unlike the logical-coordinate bounds
        /// of the drawing records.
        /// </summary>
        private Rectangle bounds;

        /// <summary>
        /// Declared length of Data. Nothing here checks it against Data.Length, so change both
        /// together.
        /// </summary>
        private int cbData;

        /// <summary>
        /// Opaque OpenGL command bytes that this type never parses. The getter returns the same
        /// array that was assigned.
        /// </summary>
        private byte[] data;

        /// <summary>
        /// <para>A RectL object that specifies the device-independent (metafile) bounds of the OpenGL subregion.
        /// </para>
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
        /// <para>The size of the Data fields.
        /// </para>
        /// </summary>
        public int CbData
        {
            get
            {
                return cbData;
            }

            set
            {
                cbData = value;
            }
        }


        /// <summary>
        /// <para>An opaque data buffer of size <see cref="CbData"/> that contains valid OpenGL commands.</para>
        /// </summary>
        public byte[] Data
        {
            get
            {
                return data;
            }

            set
            {
                data = value;
            }
        }
    }
}
