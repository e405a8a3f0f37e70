/*
 * Reads big-endian BigTIFF with the same 8-byte sizes and 20-byte tag entries as the little-endian
 * reader, leaving byte order to its big-endian base class.
 */
namespace SelneNo.FileFormats.Tiff.FileManagement.BigTiff
{
    /// <summary>
    /// Represents big endian big tiff reader
    /// </summary>
    public class BigTiffReaderBE : TiffBigEndianStreamReader
    {
        public BigTiffReaderBE(byte[] data) : base(data)
        {
        }

        public BigTiffReaderBE(StreamContainer streamContainer) : base(streamContainer)
        {
        }

        public BigTiffReaderBE(byte[] data, int startIndex) : base(data, startIndex)
        {
        }

        public BigTiffReaderBE(byte[] data, int startIndex, int dataLength) : base(data, startIndex, dataLength)
        {
        }

        protected internal override byte InitialOffset => 8;

        protected internal override byte SizeOfIfdTagLength => 8;

        protected internal override byte SizeOfTagValue => 8;

        protected internal override byte TagSize => 20;

        internal override long ReadOffset(long position)
        {
            // Ordinary and next-IFD offsets are read as signed 64-bit values, while the unsigned
            // variant reads a ulong and casts it, so a value with the top bit set comes out
            // negative on both paths.
            return ReadLong(position);
        }

        internal override long ReadNextOffset(long position)
        {
            return ReadLong(position);
        }

        internal override long ReadUnsignedOffset(long position)
        {
            return (long) ReadULong(position);
        }
    }
}
