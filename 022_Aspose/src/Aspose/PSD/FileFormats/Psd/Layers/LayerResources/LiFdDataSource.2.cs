/*
 * A link data source of type liFD that holds a byte array; GetDataLength and WriteData let the
 * base class size and write that payload.
 */
using System;

namespace Aspose.PSD.FileFormats.Psd.Layers.LayerResources
{
    public class LiFdDataSource : LinkDataSource
    {
        /// <summary>
        /// Starts empty, so a new instance reports a length of zero and writes no bytes until Data
        /// is assigned.
        /// </summary>
        private byte[] data = new byte[0];

        public byte[] Data
        {
            get { return this.data; }
            set { this.data = value; }
        }

        public LiFdDataSource()
            : base(LinkDataSourceType.liFD)
        {
        }

        public LiFdDataSource(int version, Guid uniqueId, string originalFileName, string fileType, string fileCreator)
            : base(LinkDataSourceType.liFD, version, uniqueId, originalFileName, fileType, fileCreator)
        {
        }

        /// <summary>
        /// Must match the number of bytes WriteData emits, since both read the same array.
        /// </summary>
        internal override int GetDataLength()
        {
            return this.Data.Length;
        }

        internal override void WriteData(StreamContainer stream)
        {
            // Writes only the raw bytes, with no length of its own.
            stream.Write(this.data);
        }
    }
}
