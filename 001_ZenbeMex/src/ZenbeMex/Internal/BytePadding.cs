/*
 * Pads a byte buffer and reads the padding length back. FillZeros writes one fill byte from the
 * offset to the end of the buffer, and ReduceMask counts how many bytes at the end equal the last
 * byte. Label returns a string from the table, and Label with a random source does nothing.
 */
namespace ZenbeMex.Internal
{
    internal sealed class BytePadding : IPayloadWriter
    {
        public BytePadding()
        {
        }
        public void Label(RandomSource3 random)
        {
        }
        [System.Runtime.CompilerServices.SpecialName]
        public string Label()
        {
            return StringTable2.Lookup(-2077758290);
        }
        public int FillZeros(byte[] buffer, int offset)
        {
            int count = buffer.Length - offset;
            // The fill byte depends on the byte before the offset, or on the last byte when the
            // offset is 0: odd gives 0x00 and even gives 0xFF. For length 8, offset 5 and
            // buffer[4] = 3, bytes 5 to 7 become 0 and the method returns 3.
            byte value = (byte)(((offset > 0 ? buffer[offset - 1] : buffer[buffer.Length - 1]) & 1) - 1);
            while (offset < buffer.Length)
            {
                buffer[offset++] = value;
            }
            return count;
        }
        public int ReduceMask(byte[] buffer)
        {
            int index = buffer.Length;
            int last = buffer[index = index - 1];
            int result = 1;
            int mask = -1;
            while ((index = index - 1) >= 0)
            {
                // The expression gives -1 when the byte equals the last byte and 0 otherwise. The
                // mask stays -1 only until the first mismatch, and the loop still visits every
                // byte. For {5, 7, 7, 7} the result is 3; an empty buffer makes the first read
                // throw IndexOutOfRangeException.
                int match = (buffer[index] ^ last) - 1>> 31;
                mask &= match;
                result -= mask;
            }
            return result;
        }
    }
}
