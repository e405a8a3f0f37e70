/*
 * Reads BigTIFF structures through the base TiffStreamReader, which the factory picks when the
 * byte order is not big-endian. It fixes 8-byte offsets, 8-byte counts and 20-byte tag entries,
 * and reads every kind of offset as an unsigned 64-bit value cast to long.
 */
namespace SelneNo.FileFormats.Tiff.FileManagement.BigTiff
{
    public class BigTiffReader : TiffStreamReader
    {
        protected internal override byte InitialOffset => 8;

        protected internal override byte SizeOfIfdTagLength => 8;

        protected internal override byte SizeOfTagValue => 8;

        /// <summary>
        /// 20 bytes per entry: a 2-byte tag id, a 2-byte type, an 8-byte count and an 8-byte value
        /// or offset.
        /// </summary>
        protected internal override byte TagSize => 20;

        internal override long ReadOffset(long position)
        {
            // The ulong to long cast is unchecked by default, so a stored value above
            // long.MaxValue comes back negative.
            return (long)this.ReadULong(position);
        }

        internal override long ReadIfdOffset(long position)
        {
            return (long)this.ReadULong(position);
        }

        internal override long ReadValueOffset(long position)
        {
            return (long)this.ReadULong(position);
        }
    }
}
