/*
 * Fills 256 entries of accumulator.bibz by centered binomial sampling. Each coefficient is the sum
 * of eta bits minus the sum of the next eta bits, so it lies in -eta..eta. With eta 2 the method
 * reads 128 bytes as 32 little-endian words; with eta 3 it reads 192 bytes as 64 three-byte words.
 * Any other eta throws.
 */
using System;

internal static class BitDeltaDecoder
{
    internal static void DecodeDeltas(PolyAccumulator accumulator, byte[] data, int eta)
    {
        int pairIndex;
        uint tripleSums;
        int tripleIndex;
        int pairWord;
        int tripleWord;
        switch (eta)
        {
            case 2:
            {
                for (pairWord = 0; pairWord < 32; pairWord++)
                {
                    uint word = EndianBitConverter.ReadUInt32LittleEndianAt(data, 4 * pairWord);
                    // Masking alternate bits and adding the word shifted by one puts the sum of
                    // each adjacent bit pair into its own 2-bit field. For example, bits 1 and 1
                    // give 2.
                    uint pairSums = word & 1431655765;
                    pairSums += (word >> 1) & 1431655765;
                    for (pairIndex = 0; pairIndex < 8; pairIndex++)
                    {
                        // Each 4-bit group holds two pair sums: the low sum is added and the sum
                        // at offset eta is subtracted. For example, sums 2 and 1 give 1.
                        short positive = (short)((pairSums >> ((4 * pairIndex) + 0)) & 3);
                        short negative = (short)((pairSums >> ((4 * pairIndex) + eta)) & 3);
                        accumulator.bibz[(8 * pairWord) + pairIndex] = (short)(positive - negative);
                    }
                }

                return;
            }

            case 3:
            {
                for (tripleWord = 0; tripleWord < 64; tripleWord++)
                {
                    uint word = EndianBitConverter.ReadUInt24LittleEndianAt(data, 3 * tripleWord);
                    // The three masked shifts add each run of three bits into a 3-bit field, worth
                    // at most 3, without carrying into neighbouring fields.
                    tripleSums = word & 2396745;
                    tripleSums += (word >> 1) & 2396745;
                    tripleSums += (word >> 2) & 2396745;
                    for (tripleIndex = 0; tripleIndex < 4; tripleIndex++)
                    {
                        // Each 6-bit group yields one coefficient: the low 3-bit sum minus the sum
                        // at offset eta, giving a value in -3..3.
                        short positive = (short)((tripleSums >> ((6 * tripleIndex) + 0)) & 7);
                        short negative = (short)((tripleSums >> ((6 * tripleIndex) + eta)) & 7);
                        accumulator.bibz[(4 * tripleWord) + tripleIndex] = (short)(positive - negative);
                    }
                }

                return;
            }

            default:
                // The accumulator is left untouched for unsupported eta values.
                throw new ArgumentException(StringTable2.Lookup(-2077765776));
        }
    }
}
