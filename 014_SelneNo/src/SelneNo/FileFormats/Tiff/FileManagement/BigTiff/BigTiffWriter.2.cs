/*
 * Writes little-endian BigTIFF: the overrides set 8-byte offset and count fields and 20-byte tag
 * entries, and each offset or unsigned value goes out as 8 bytes. WriteHeader emits the 16-byte
 * header the matching reader expects.
 */
namespace SelneNo.FileFormats.Tiff.FileManagement.BigTiff
{
    /// <summary>
    /// Represents big tiff writer
    /// </summary>
    public class BigTiffWriter : TiffStreamWriter
    {
        public BigTiffWriter(StreamContainer writer) : base(writer)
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
            Write((short) 43);
            Write((ushort) InitialOffset);
            Write((ushort) 0);
            // Points the first IFD just past this 8-byte field: when writing starts at stream
            // position 0, Position is 8 here, so the stored value is 16.
            WriteOffset(Position + InitialOffset);
        }
    }
}
