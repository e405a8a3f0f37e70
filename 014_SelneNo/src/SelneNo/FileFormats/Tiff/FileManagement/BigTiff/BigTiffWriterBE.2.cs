/*
 * Big-endian counterpart of BigTiffWriter, with identical sizes and header layout; its big-endian
 * base writer sets the byte order of each value.
 */
namespace SelneNo.FileFormats.Tiff.FileManagement.BigTiff
{
    /// <summary>
    /// Represents big endian big tiff writer
    /// </summary>
    public class BigTiffWriterBE : TiffBigEndianStreamWriter
    {
        public BigTiffWriterBE(StreamContainer writer) : base(writer)
        {
        }

        protected internal override byte InitialOffset => 8;

        protected internal override byte SizeOfIfdTagLength => 8;

        protected internal override byte SizeOfTagValue => 8;

        protected internal override byte TagSize => 20;

        internal override void WriteOffset(long value)
        {
            Write((ulong) value);
        }

        internal override void WriteUnsignedLong(ulong value)
        {
            Write(value);
        }

        internal override void WriteUnsignedOffset(ulong value)
        {
            Write(value);
        }

        protected internal override void WriteHeader()
        {
            Write((ushort) ByteOrder);
            // 43 marks BigTIFF; the next two fields give the offset size, 8, and a reserved zero.
            Write((short) 43);
            Write((ushort) InitialOffset);
            Write((ushort) 0);
            // The first IFD offset lands right after the header, for example 16 when writing
            // starts at position 0.
            WriteOffset(Position + InitialOffset);
        }
    }
}
