/*
 * Encodes each byte as a 128-bit codeword of four ints, repeats it and packs the result into
 * longs. Decoding unpacks the longs, sums each bit position over the repeats and takes the peak of
 * a Hadamard transform to recover the byte. EncodeBytes and DecodeBytes are the entry points, and
 * the private helpers share the TransformBlock layout of four coefficient words per codeword.
 */
using System;

internal sealed class BlockTransformCodec {
   public BlockTransformCodec() {
   }

   /// <summary>
   /// Bits 0 to 4 of the symbol each XOR a fixed 32-bit mask into the base word, and bit 7
   /// complements it. Bits 5 and 6 then shape the other words, written in the order 0, 1, 3, 2 so
   /// each step flips one mask: word 1 adds bit 5, word 3 adds both, word 2 adds only bit 6.
   /// </summary>
   private static void EncodeSymbol(BlockTransformCodec.TransformBlock block, int symbol) {
      int value = BitMask(symbol >> 7) ^ (int)((long)BitMask(symbol) & 2863311530L);
      value ^= (int)((long)BitMask(symbol >> 1) & 3435973836L);
      value ^= (int)((long)BitMask(symbol >> 2) & 4042322160L);
      value ^= (int)((long)BitMask(symbol >> 3) & 4278255360L);
      value ^= (int)((long)BitMask(symbol >> 4) & 4294901760L);
      block.coefficients[0] = value;
      value ^= BitMask(symbol >> 5);
      block.coefficients[1] = value;
      value ^= BitMask(symbol >> 6);
      block.coefficients[3] = value;
      value ^= BitMask(symbol >> 5);
      block.coefficients[2] = value;
   }

   private static void FastHadamard(int[] input, int[] output) {
      int[] source = ByteArrayHelper.achy(input);
      int[] target = ByteArrayHelper.achy(output);

      // Seven butterfly rounds cover 128 entries; each round ends with a swap, so the newest
      // values sit in source, which is what output receives.
      for(int round = 0; round < 7; ++round) {
         for(int i = 0; i < 64; ++i) {
            target[i] = source[2 * i] + source[2 * i + 1];
            target[i + 64] = source[2 * i] - source[2 * i + 1];
         }

         int[] swap = source;
         source = target;
         target = swap;
      }

      Array.Copy(target, 0, input, 0, input.Length);
      Array.Copy(source, 0, output, 0, output.Length);
   }

   private static void AccumulateBits(int[] counts, BlockTransformCodec.TransformBlock[] blocks, int start, int repeat) {

      for(int word = 0; word < 4; ++word) {
         for(int bit = 0; bit < 32; ++bit) {
            // The first block overwrites every count, so no reset is needed; later repeats add,
            // leaving each count between 0 and repeat.
            counts[word * 32 + bit] = blocks[start].coefficients[word] >> bit & 1;
         }
      }

      for(int copy = 1; copy < repeat; ++copy) {
         for(int word = 0; word < 4; ++word) {
            for(int bit = 0; bit < 32; ++bit) {
               counts[word * 32 + bit] += blocks[copy + start].coefficients[word] >> bit & 1;
            }
         }
      }

   }

   private static int FindPeak(int[] values) {
      int maxMagnitude = 0;

      int result;
      int peakIndex = 0;
      int peakValue = 0;
      for(int i = 0; i < 128; ++i) {
         int value = values[i];
         int sign = value > 0?-1:0;
         int magnitude = sign & value | ~sign & -value;
         // Strict comparison keeps the earliest index among equal magnitudes, and an all-zero
         // spectrum yields 0.
         peakValue = magnitude > maxMagnitude?value:peakValue;
         peakIndex = magnitude > maxMagnitude?i:peakIndex;
         maxMagnitude = magnitude > maxMagnitude?magnitude:maxMagnitude;
      }

      int positive = peakValue > 0?1:0;
      // The index gives the low seven bits, and a positive peak sets bit 7.
      result = peakIndex | 128 * positive;
      return result;
   }

   private static int BitMask(int value) {
      // Turns the lowest bit into all ones or zero: 1 gives -1 and 0 gives 0.
      return (int)((long)(-(value & 1)) & 4294967295L);
   }

   public static void EncodeBytes(long[] output, byte[] input, int count, int repeat) {
      byte[] data = ByteArrayHelper.achy(input);
      BlockTransformCodec.TransformBlock[] blocks = new BlockTransformCodec.TransformBlock[count * repeat];

      int i;
      for(i = 0; i < blocks.Length; ++i) {
         blocks[i] = new BlockTransformCodec.TransformBlock();
      }

      for(i = 0; i < count; ++i) {
         int start = i * repeat;
         EncodeSymbol(blocks[start], data[i]);

         for(int copy = 1; copy < repeat; ++copy) {
            // Repeats point to the same block object, so every copy yields the same four words.
            blocks[start + copy] = blocks[start];
         }
      }

      int[] words = new int[blocks.Length * 4];
      int offset = 0;

      for(int index = 0; index < blocks.Length; ++index) {
         Array.Copy(blocks[index].coefficients, 0, words, offset, blocks[index].coefficients.Length);
         offset += 4;
      }

      ArrayBitPacker.CombineIntsToLongs(output, words);
   }

   public static void DecodeBytes(byte[] output, long[] input, int count, int repeat) {
      byte[] data = ByteArrayHelper.achy(output);
      BlockTransformCodec.TransformBlock[] blocks = new BlockTransformCodec.TransformBlock[input.Length / 2];
      int[] words = new int[input.Length * 2];
      ArrayBitPacker.SplitLongsToInts(words, input);

      int i;
      for(i = 0; i < blocks.Length; ++i) {
         blocks[i] = new BlockTransformCodec.TransformBlock();

         for(int word = 0; word < 4; ++word) {
            blocks[i].coefficients[word] = words[i * 4 + word];
         }
      }

      int[] counts = new int[128];

      for(i = 0; i < count; ++i) {
         AccumulateBits(counts, blocks, i * repeat, repeat);
         int[] spectrum = new int[128];
         FastHadamard(counts, spectrum);
         // Removing 64 per repeat from entry 0 centres the counts so the peak's sign carries bit
         // 7. With repeat 1, symbol 0 leaves -64 at index 0 and decodes as 0, while symbol 128
         // gives all-ones words, 128 - 64 = 64, and decodes as 128.
         spectrum[0] -= 64 * repeat;
         data[i] = (byte)FindPeak(spectrum);
      }

      int[] packed = new int[blocks.Length * 4];
      int offset = 0;

      for(int index = 0; index < blocks.Length; ++index) {
         Array.Copy(blocks[index].coefficients, 0, packed, offset, blocks[index].coefficients.Length);
         offset += 4;
      }

      ArrayBitPacker.CombineIntsToLongs(input, packed);
      Array.Copy(data, 0, output, 0, output.Length);
   }

   internal sealed class TransformBlock {
      internal int[] coefficients;
      internal int[] workspace;

      public TransformBlock() {
         this.coefficients = new int[4];
         this.workspace = new int[16];
      }
   }
}
