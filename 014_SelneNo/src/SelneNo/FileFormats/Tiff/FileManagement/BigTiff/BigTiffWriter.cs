/*
 * Writes BigTIFF structure through the base TiffStreamWriter, which the factory picks when the
 * byte order is not big-endian. The writer emits every offset as an unsigned 64-bit value, and its
 * header places the first IFD directly after the header itself.
 */
namespace SelneNo.FileFormats.Tiff.FileManagement.BigTiff
{
    public class BigTiffWriter : TiffStreamWriter
    {
        protected internal override byte InitialOffset => 8;

        protected internal override byte SizeOfIfdTagLength => 8;

        protected internal override byte SizeOfTagValue => 8;

        protected internal override byte TagSize => 20;

        internal override void WriteFirstIfdOffset(long offset)
        {
            this.Write((ulong)offset);
        }

        internal override void WriteIfdOffset(ulong offset)
        {
            this.Write(offset);
        }

        internal override void WriteValueOffset(ulong offset)
        {
            this.Write(offset);
        }

        /// <summary>
        /// Writes the header.
        /// </summary>
        protected internal override void WriteHeader()
        {
            // The byte-order mark comes first, so a reader can choose its endianness before it
            // reads anything else.
            this.Write((ushort)this.ByteOrder);
            // In the TIFF standard, 43 is the BigTIFF version number, where classic TIFF uses 42.
            this.Write((short)43);
            // The bytesize of every offset is 8.
            this.Write((ushort)this.InitialOffset);
            // A reserved field that must be zero.
            this.Write((ushort)0);
            // If the header starts at 0, the four fields above leave Position at 8, so the first
            // IFD offset is 8 + 8 = 16, just past this 16-byte header.
            this.WriteFirstIfdOffset(base.Position + (long)this.InitialOffset);
        }
    }
}
