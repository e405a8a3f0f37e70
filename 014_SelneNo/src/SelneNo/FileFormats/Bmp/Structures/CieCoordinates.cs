/*
 * Holds three CIE coordinate values, each read as an unsigned 32-bit integer from a byte array and
 * written back as 12 bytes to a stream container's stream. The values are kept as long, so every
 * unsigned reading fits without a sign change.
 */
using System.IO;

namespace SelneNo.FileFormats.Bmp.Structures
{
    public class CieCoordinates
    {
        private long x;

        private long y;

        private long z;

        public CieCoordinates(byte[] bytes)
        {
            // This overload reads from the start of the array and needs at least 12 bytes; the
            // internal overload needs 12 bytes from its offset.
            CieCoordinatesX = System.BitConverter.ToUInt32(bytes, 0);
            CieCoordinatesY = System.BitConverter.ToUInt32(bytes, 4);
            CieCoordinatesZ = System.BitConverter.ToUInt32(bytes, 8);
        }

        internal CieCoordinates(byte[] bytes, int offset)
        {
            CieCoordinatesX = System.BitConverter.ToUInt32(bytes, offset);
            CieCoordinatesY = System.BitConverter.ToUInt32(bytes, offset + 4);
            CieCoordinatesZ = System.BitConverter.ToUInt32(bytes, offset + 8);
        }

        public long CieCoordinatesX
        {
            get
            {
                return x;
            }
            set
            {
                x = value;
            }
        }

        public long CieCoordinatesY
        {
            get
            {
                return y;
            }
            set
            {
                y = value;
            }
        }

        public long CieCoordinatesZ
        {
            get
            {
                return z;
            }
            set
            {
                z = value;
            }
        }

        internal void WriteTo(StreamContainer streamContainer)
        {
            // The writer is never disposed, so the container's stream stays open. BinaryWriter
            // writes little-endian, and a value outside 0 to 4294967295 keeps only its low 32 bits
            // through the cast.
            BinaryWriter writer = new BinaryWriter(streamContainer.Stream);
            // Each value goes out as a 4-byte unsigned int, 12 bytes in all.
            writer.Write((uint)x);
            writer.Write((uint)y);
            writer.Write((uint)z);
        }
    }
}
