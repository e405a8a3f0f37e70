namespace ZenviNor.FileFormats.Cad.Dwg.R2004
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Defines the <see cref="SectionPageDataChecksum" />
    /// </summary>
    [ComVisible(false)]
    public static class SectionPageDataChecksum
    {
        /// <summary>
        /// The Calculate
        /// </summary>
        /// <param name="seed">The seed<see cref="uint"/></param>
        /// <param name="data">The data<see cref="byte[]"/></param>
        /// <param name="size">The size<see cref="uint"/></param>
        /// <returns>The <see cref="uint"/></returns>
        public static uint Calculate(uint seed, byte[] data, uint size)
        {
            // The seed packs two 16-bit running sums, the low half in sum1 and the high half in
            // sum2, so a checksum can continue over several buffers.
            uint sum1 = seed & 0xffff;
            uint sum2 = seed >> 16;

            int offset = 0;
            while (size != 0)
            {
                // 5552 bytes is the longest run before sum2 can overflow 32 bits, so the modulo is
                // only needed once per chunk.
                uint chunksize = Math.Min(5552, size);
                size -= chunksize;

                // Reads exactly size bytes from the start of data; a shorter array throws
                // IndexOutOfRangeException. A size of zero returns the seed's sums unchanged.
                for (int i = 0; i < chunksize; i++)
                {
                    sum1 += data[offset];
                    sum2 += sum1;
                    offset += 1;
                }

                // 65521 is the largest prime below 65536, which keeps both sums within 16 bits.
                sum1 %= 65521;
                sum2 %= 65521;
            }

            // For example, the bytes 1 and 2 from seed 1 give sum1 4 and sum2 6, so the result is
            // 0x00060004.
            return sum2 << 16 | (sum1 & 0xffff);
        }
    }
}
