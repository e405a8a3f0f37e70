/*
 * Unpacks 256 signed coefficients into vector.Coefficients, each the difference of two bit counts.
 * For 2 bits it reads 32 words of 32 bits (128 bytes); for 3 bits it reads 64 groups of 24 bits
 * (192 bytes). Any other bit count throws.
 */
using System;

internal static class WeightDecoder
{
    internal static void DecodeWeights(WeightTable vector, byte[] coefficients, int numberOfBits)
    {
        switch (numberOfBits)
        {
            case 2:
                {
                    for (int i = 0; i < (256 / 4 / 2); i++)
                    {
                        uint temp = ByteWordConverter.ReadUInt32(coefficients, i * 4);
                        // Adding the masked word to its shifted copy turns each bit pair into its
                        // count of set bits. Each 4-bit group then gives the low count minus the
                        // high count, a value from -2 to 2. Example: bits 0111 give counts 2 and
                        // 1, so the coefficient is 1.
                        uint oddbits = temp & 0x55555555u;
                        oddbits = oddbits + ((temp >> 1) & 0x55555555u);

                        for (int j = 0; j < 8; j++)
                        {
                            short orig = (short)((oddbits >> (4 * j)) & 0x3u);
                            short recon = (short)((oddbits >> (4 * j + numberOfBits)) & 0x3u);

                            vector.Coefficients[8 * i + j] = (short)(orig - recon);
                        }
                    }
                }
                break;

            case 3:
                {
                    for (int i = 0; i < (256 / 4); i++)
                    {
                        uint temp = ByteWordConverter.ReadUInt24(coefficients, i * 3);
                        // The mask keeps every third bit, and the three shifted sums count the set
                        // bits in each 3-bit group. Each 6-bit chunk gives the low count minus the
                        // high count, a value from -3 to 3. Example: high group 111 and low group
                        // 001 give 1 - 3 = -2.
                        uint oddbits = temp & 0x249249u;
                        oddbits += (temp >> 1) & 0x249249u;
                        oddbits += (temp >> 2) & 0x249249u;

                        for (int j = 0; j < 4; j++)
                        {
                            short orig = (short)((oddbits >> (6 * j)) & 0x7u);
                            short recon = (short)((oddbits >> (6 * j + 3)) & 0x7u);

                            vector.Coefficients[4 * i + j] = (short)(orig - recon);
                        }
                    }
                }
                break;

            default:
                throw new ArgumentException(StringTable.GetString(1246160173));
        }
    }
}
