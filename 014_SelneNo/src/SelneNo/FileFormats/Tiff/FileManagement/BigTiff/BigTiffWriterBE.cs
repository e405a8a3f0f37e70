/*
 * Big-endian counterpart of the BigTIFF writer, built on TiffBigEndianStreamWriter, so each value
 * below is serialized most significant byte first. Its offsets and its header layout match the
 * little-endian writer's.
 */
namespace SelneNo.FileFormats.Tiff.FileManagement.BigTiff
{
    public class BigTiffWriterBE : TiffBigEndianStreamWriter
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
            // The byte-order mark goes first, so a reader can pick its endianness before reading
            // anything else.
            this.Write((ushort)this.ByteOrder);
            // In the TIFF standard, 43 marks the file as BigTIFF.
            this.Write((short)43);
            // The bytesize of every offset is 8.
            this.Write((ushort)this.InitialOffset);
            // This reserved field must be zero.
            this.Write((ushort)0);
            // If the header starts at 0, Position is 8 here and the first IFD is at 16, just past
            // the header.
            this.WriteFirstIfdOffset(base.Position + (long)this.InitialOffset);
        }
    }
}
