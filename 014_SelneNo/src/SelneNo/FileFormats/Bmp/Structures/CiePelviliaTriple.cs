/*
 * Stores the colour-space endpoint coordinates of a version 4 or later bitmap header.
 * CieCoordinates reads three unsigned 32-bit values into long fields and writes them back as uint.
 * CieCoordinatesTriple builds the red, green and blue sets from fixed offsets in the whole header
 * array and writes them in that order, so reading and writing use the same 36-byte layout.
 */
using System.IO;

namespace SelneNo.FileFormats.Bmp.Structures
{
    using SelneNo.IO;

    /// <summary>
    /// One set of PELVILIA coordinates, stored on disk as three unsigned 32-bit values, which is 12
    /// bytes.
    /// </summary>
    public class CieCoordinates
    {
        private long x;
        private long y;
        private long z;

        /// <summary>
        /// Reads from index 0, so the array must start with this set and hold at least 12 bytes.
        /// </summary>
        public CieCoordinates(byte[] bytes)
        {
            this.CieCoordinatesX = System.BitConverter.ToUInt32(bytes, 0);
            this.CieCoordinatesY = System.BitConverter.ToUInt32(bytes, 4);
            this.CieCoordinatesZ = System.BitConverter.ToUInt32(bytes, 8);
        }

        internal CieCoordinates(byte[] bytes, int startIndex)
        {
            this.CieCoordinatesX = System.BitConverter.ToUInt32(bytes, startIndex);
            this.CieCoordinatesY = System.BitConverter.ToUInt32(bytes, startIndex + 4);
            this.CieCoordinatesZ = System.BitConverter.ToUInt32(bytes, startIndex + 8);
        }

        public long CieCoordinatesX { get => this.x; set => this.x = value; }

        public long CieCoordinatesY { get => this.y; set => this.y = value; }

        public long CieCoordinatesZ { get => this.z; set => this.z = value; }

        internal void WriteCoordinates(StreamContainer container)
        {
            BinaryWriter bw = new BinaryWriter(container.Stream);
            // The uint cast keeps only the low 32 bits, so a value set outside 0 to uint.MaxValue
            // does not round-trip.
            bw.Write((uint)this.x);
            bw.Write((uint)this.y);
            bw.Write((uint)this.z);
        }
    }

    public class CieCoordinatesTriple
    {
        private readonly CieCoordinates red;
        private readonly CieCoordinates green;
        private readonly CieCoordinates blue;

        /// <summary>
        /// Offsets count from the start of the header: CSType ends at byte 60, and the sets at 60,
        /// 72 and 84 end at 96, where the gamma fields begin.
        /// </summary>
        public CieCoordinatesTriple(byte[] bytes)
        {
            this.red = new CieCoordinates(bytes, 60);
            this.green = new CieCoordinates(bytes, 72);
            this.blue = new CieCoordinates(bytes, 84);
        }

        public CieCoordinates CiePelviliaRed => this.red;

        public CieCoordinates CiePelviliaGreen => this.green;

        public CieCoordinates CiePelviliaBlue => this.blue;

        internal void WriteCoordinates(StreamContainer container)
        {
            this.red.WriteCoordinates(container);
            this.green.WriteCoordinates(container);
            this.blue.WriteCoordinates(container);
        }
    }
}
