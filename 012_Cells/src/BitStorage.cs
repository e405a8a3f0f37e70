/*
 * Packs a run of booleans into 32-bit integer words, least significant bit first, so value
 * offset+i lands in bit i % 32 of word i / 32. The multi-word variant sizes its array from the bit
 * count, while the single-word variant keeps everything in one int.
 */
using System;

internal abstract partial class BitStorage
{
    private sealed partial class PackedBitStorage : BitStorage
    {
        public PackedBitStorage(int size) {
            bitCount = size;
            // Rounds up to whole words, so 33 bits give (33 + 31) >> 5 = 2 words.
            words = new int[(size + 31) >> 5];
        }

        public PackedBitStorage(bool[] values, int offset, int count) : this(count) {
            // Only complete 32-bit words are filled here, and offset keeps advancing across words;
            // the partial tail word is packed separately below.
            for (int wordIndex = 0; wordIndex < bitCount / 32; wordIndex++) {
                int mask = 1;
                int word = 0;
                for (int bitIndex = 0; bitIndex < 32; bitIndex++) {
                    if (values[offset++]) {
                        word |= mask;
                    }
                    mask <<= 1;
                }
                words[wordIndex] = word;
            }
            // For 40 bits, word 1 receives the last 8 values in its low bits, and its upper 24
            // bits stay zero.
            if (bitCount % 32 != 0) {
                int mask = 1;
                int word = 0;
                for (int bitIndex = 0; bitIndex < bitCount % 32; bitIndex++) {
                    if (values[offset++]) {
                        word |= mask;
                    }
                    mask <<= 1;
                }
                words[bitCount / 32] = word;
            }
        }
    }

    private sealed partial class SingleWordBitStorage : BitStorage
    {
        public SingleWordBitStorage(int size) {
            bitCount = size;
        }

        public SingleWordBitStorage(bool[] values, int offset, int count) {
            bitCount = System.Math.Min(count, 32);
            int mask = 1;
            // Turns count into an end index, so the loop reads values from offset up to but not
            // including offset + count.
            count += offset;
            for(; offset < count; offset++) {
                if(values[offset]) {
                    bits |= mask;
                }
                mask <<= 1;
            }
        }
    }
}
