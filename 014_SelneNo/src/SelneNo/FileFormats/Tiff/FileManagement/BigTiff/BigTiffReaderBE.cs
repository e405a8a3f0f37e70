/*
 * Big-endian counterpart of the BigTIFF reader, built on TiffBigEndianStreamReader, with the same
 * 8-byte offsets and 20-byte entries. The file and IFD offsets are read as signed 64-bit values,
 * and value offsets as unsigned values cast to long.
 */
namespace SelneNo.FileFormats.Tiff.FileManagement.BigTiff
{
    public class BigTiffReaderBE : TiffBigEndianStreamReader
    {
        protected internal override byte InitialOffset => 8;

        protected internal override byte SizeOfIfdTagLength => 8;

        protected internal override byte SizeOfTagValue => 8;

        protected internal override byte TagSize => 20;

        internal override long ReadOffset(long position)
        {
            // Unlike the little-endian reader, this reads the eight bytes as a signed long, so no
            // cast is needed.
            return this.ReadLong(position);
        }

        internal override long ReadIfdOffset(long position)
        {
            return this.ReadLong(position);
        }

        internal override long ReadValueOffset(long position)
        {
            // Reads unsigned and casts, so values above long.MaxValue wrap to negative.
            return (long)this.ReadULong(position);
        }
    }
}
