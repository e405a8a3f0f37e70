using System;
using System.Collections.Generic;

internal sealed class OrderedDitherer {
    
    private readonly TileImageCodec codec;
    
    private int[] bitVotes;
    
    internal OrderedDitherer(TileImageCodec codec) {
        this.codec = codec;
    }
    
    private static readonly float scale = TileImageCodec.Scale;
    
    private static readonly int quarterStep = ((int)((0.25F * scale)));
    
    private static int level = 2;
    
    internal static int GetLevelCount() {
        return ((int)(Math.Pow(2, (level + 1))));
    }
    
    /// <summary>
    /// Bits go into both convolution passes of each tile. The final result is taken only after
    /// EmbedBits has changed those arrays, then stored in the Y plane.
    /// </summary>
    internal void Dither(byte[] bits) {
        unchecked {
            foreach (int[,] tile in this.codec.EnumerateTiles()) {
                ConvolutionChain chain = new ConvolutionChain(tile, level, string.Empty);
                this.EmbedBits(chain.ComputeFirstPass(), chain.ComputeSecondPass(), bits);
                this.codec.WriteYPlane(chain.ComputeFinalResult());
            }
        }
    }
    
    /// <summary>
    /// Yields one key-sized array per tile, lazily. Votes reset when enumeration starts and add up
    /// across tiles, and the threshold rises by one per tile. So the kth array needs k of the 2k
    /// votes so far, e.g. 3 of 6 on the third tile.
    /// </summary>
    internal IEnumerable<byte[]> DitherBlocks() {
        unchecked {
            this.bitVotes = new int[SignatureHelper2.KeySizeBits];
            int threshold = 1;
            foreach (int[,] tile in this.codec.EnumerateTiles()) {
                ConvolutionChain chain = new ConvolutionChain(tile, level, string.Empty);
                yield return this.ExtractBits(chain.ComputeFirstPass(), chain.ComputeSecondPass(), threshold++);
            }
        }
    }
    
    /// <summary>
    /// Bits go most significant first and restart at byte 0 when the tile has more cells than bits,
    /// so bits must not be empty. Both passes get the same bit in the same cell.
    /// </summary>
    private void EmbedBits(int[,] first, int[,] second, byte[] bits) {
        unchecked {
            int columns = first.GetLength(1);
            int rows = first.GetLength(0);
            int byteIndex = 0;
            int bitIndex = 0;
            for (int h = 0; (h < rows); h++) {
                for (int i = 0; (i < columns); i++) {
                    if ((byteIndex >= bits.Length)) {
                        byteIndex = 0;
                    }
                    first[h, i] = this.EmbedBit(first[h, i], bits[byteIndex], bitIndex);
                    second[h, i] = this.EmbedBit(second[h, i], bits[byteIndex], bitIndex);
                    bitIndex = (bitIndex + 1);
                    if ((bitIndex >= 8)) {
                        byteIndex = (byteIndex + 1);
                        bitIndex = 0;
                    }
                }
            }
        }
    }
    
    private byte[] ExtractBits(int[,] first, int[,] second, int threshold) {
        unchecked {
            int rows = first.GetLength(0);
            int columns = first.GetLength(1);
            byte[] result = new byte[SignatureHelper2.KeySize];
            byte current = 0;
            int bitIndex = 0;
            int byteIndex = 0;
            // In a single-row tile, each bit is read from columns/KeySizeBits copies spaced
            // KeySizeBits apart. That is the spacing EmbedBits gives a KeySize-byte input.
            int groupSize = ((rows == 1) 
                        ? (columns / SignatureHelper2.KeySizeBits) 
                        : 1);
            for (int k = 0; (k < rows); k++) {
                for (int l = 0; (l < columns); l++) {
                    int m = MajorityBit(first, k, l, groupSize);
                    int n = MajorityBit(second, k, l, groupSize);
                    ref int vote = ref this.bitVotes[((byteIndex * 8) 
                                    + bitIndex)];
                    vote = ((vote + m) + n);
                    if ((vote >= threshold)) {
                        current = unchecked((byte)((current | (1 << (7 - bitIndex)))));
                    }
                    bitIndex = (bitIndex + 1);
                    if ((bitIndex == 8)) {
                        result[byteIndex++] = current;
                        // Stops once full. A tile with too few cells leaves the trailing bytes
                        // zero.
                        if ((byteIndex == result.Length)) {
                            return result;
                        }
                        bitIndex = 0;
                        current = 0;
                    }
                }
            }
            return result;
        }
    }
    
    private int SetLowestBit(int value, byte bits, int bitIndex) {
        int d = 1;
        int e = unchecked(((bits >> (7 - bitIndex)) 
                        & d));
        if ((unchecked((value & d)) == e)) {
            return value;
        }
        return unchecked(((value & ~d) 
                    | e));
    }
    
    /// <summary>
    /// Sets the parity of value/scale rounded. If the parity already matches, value is returned
    /// unchanged. An odd level is pushed a quarter step away from zero and still rounds to the same
    /// level. With a scale of 8 (quarter step 2), 17 rounds to 2; bit 1 gives level 3, written as
    /// 26, which reads back as 3.
    /// </summary>
    private int EmbedBit(int value, byte bits, int bitIndex) {
        unchecked {
            int d = ((int)(Math.Round(((float)(value / scale)), MidpointRounding.AwayFromZero)));
            int e = this.SetLowestBit(d, bits, bitIndex);
            if ((e == d)) {
                return value;
            }
            int f = ((int)((e * scale)));
            if ((unchecked((e & 1)) != 0)) {
                f = (f + (Math.Sign(d) 
                                * quarterStep));
            }
            return f;
        }
    }

    internal static int GetQuantizedBit(int value) {
        int num = (((int)(Math.Round(((double)(value / scale)), MidpointRounding.AwayFromZero))) & 1);
        return num;
    }
    
    /// <summary>
    /// Returns 1 only when more than half of the count cells read 1. With count 4, a 2-2 tie gives
    /// 0.
    /// </summary>
    internal static int MajorityBit(int[,] array, int x, int initialY, int count) {
        if ((count == 1)) {
            return OrderedDitherer.GetQuantizedBit(array[x, initialY]);
        }
        int num = (count / 2);
        int num2 = 0;
        for (int i = 0; (i < count); i++) {
            int num3 = (initialY + (i * SignatureHelper2.KeySizeBits));
            if ((OrderedDitherer.GetQuantizedBit(array[x, num3]) == 1)) {
                num2++;
            }
            if ((num2 > num)) {
                return 1;
            }
        }
        return 0;
    }
}
