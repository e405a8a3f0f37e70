#pragma warning disable CS1591
namespace SelneNo.FileFormats.Emf.Emf.Records
{
    /// <summary>
    /// The <see cref="EmfGlsRecord"/> record defines an EMF OpenGL logical OpenGL record.
    /// </summary>
    public sealed class EmfGlsRecord : EmfOpenGlRecordType
    {
        /// <summary>
        /// The only length available for Data, because the commands themselves carry none. Keep it
        /// equal to the array length when editing.
        /// </summary>
        private int cbData;

        /// <summary>
        /// Unlike EmfGlsBoundedRecord, this record has no bounds, only the raw command bytes.
        /// </summary>
        private byte[] data;

        /// <summary>
        /// <para>The number of bytes in the <see cref="Data"/> field.</para>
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
        /// <para>Contains OpenGL commands. The record does not indicate the length of the OpenGL commands.</para>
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
