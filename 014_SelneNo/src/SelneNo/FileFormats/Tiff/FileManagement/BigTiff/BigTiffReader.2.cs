/*
 * Reads little-endian BigTIFF by giving the base stream reader the 64-bit layout sizes and reading
 * all three kinds of offset as 8-byte unsigned values. The constructors hand a whole array, an
 * array slice or a stream container straight to the base class.
 */
namespace SelneNo.FileFormats.Tiff.FileManagement.BigTiff
{
    /// <summary>
    /// Represents big tiff reader
    /// </summary>
    public class BigTiffReader : TiffStreamReader
    {
        public BigTiffReader(byte[] data) : base(data)
        {
        }

        public BigTiffReader(StreamContainer streamContainer) : base(streamContainer)
        {
        }

        public BigTiffReader(byte[] data, int startIndex) : base(data, startIndex)
        {
        }

        public BigTiffReader(byte[] data, int startIndex, int dataLength) : base(data, startIndex, dataLength)
        {
        }

        protected internal override byte InitialOffset => 8;

        protected internal override byte SizeOfIfdTagLength => 8;

        protected internal override byte SizeOfTagValue => 8;

        /// <summary>
        /// Twenty bytes per tag entry: a 2-byte tag, a 2-byte type, an 8-byte count and an 8-byte
        /// value or offset.
        /// </summary>
        protected internal override byte TagSize => 20;

        internal override long ReadOffset(long position)
        {
            return (long) ReadULong(position);
        }

        internal override long ReadNextOffset(long position)
        {
            return (long) ReadULong(position);
        }

        internal override long ReadUnsignedOffset(long position)
        {
            return (long) ReadULong(position);
        }
    }
}
