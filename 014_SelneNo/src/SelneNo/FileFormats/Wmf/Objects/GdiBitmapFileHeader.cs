/*
 * Holds a 14-byte bitmap file header and writes its fields in order through BinaryWriter,
 * little-endian: Type, Size, two reserved shorts, then OffBits.
 */
using System.IO;

namespace SelneNo.FileFormats.Wmf.Objects
{
    public class GdiBitmapFileHeader
    {
        /// <summary>
        /// 0x0E is 2 + 4 + 2 + 2 + 4 bytes, the sum of the field widths WriteTo emits.
        /// </summary>
        public const int StructureSize = 0x0E;

        public GdiBitmapFileHeader()
        {
            this.Type = 0x4D42; // BM literal value
        }

        public short Type { get; set; }
        public int Size { get; set; }
        public short Reserved1 { get; set; }
        public short Reserved2 { get; set; }
        public int OffBits { get; set; }

        internal void WriteTo(BinaryWriter stream)
        {
            stream.Write(this.Type);
            stream.Write(this.Size);
            stream.Write(this.Reserved1);
            stream.Write(this.Reserved2);
            stream.Write(this.OffBits);
        }
    }
}
