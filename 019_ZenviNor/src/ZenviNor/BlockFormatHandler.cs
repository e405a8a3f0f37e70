/*
 * Recognizes a stream by two big-endian 32-bit values in its first eight bytes and opens it by
 * reading a length-prefixed block that follows them.
 */
namespace ZenviNor
{
    [StringValue]
    internal sealed class BlockFormatHandler : IStreamProbe
    {
        public bool Probe(StreamContainer streamByTagCode, int tagCode)
        {
            bool result = false;
            byte[] array = new byte[8];
            // Fewer than eight bytes read makes the probe fail rather than throw.
            if (streamByTagCode.Read(array) == 8)
            {
                int num = BigEndianConverter.ReadInt32BigEndian(array, 0);
                int num2 = BigEndianConverter.ReadInt32BigEndian(array, 4);
                if (num == 943868237 && 1818455154 == num2)
                {
                    result = true;
                }
            }

            return result;
        }

        public ChunkDescriptor Open(StreamContainer value, int size)
        {
            // Skips the eight bytes Probe checked; the next four give a big-endian length that
            // must lie within 0..size, so a length of 100 with size 64 throws
            // InvalidDataException.
            value.Seek(8L, SeekOrigin.Begin);
            int num = BigEndianConverter.ReadInt32BigEndian(PsdStreamHelper.ReadExactBytes(value, 4L), 0);
            if (num < 0 || num > size)
            {
                throw new System.IO.InvalidDataException();
            }

            return new ColorIndexRecord2(PsdStreamHelper.ReadExactBytes(value, num));
        }
    }
}
