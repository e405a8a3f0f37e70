/*
 * Reads packed pixel samples of the widths listed in sampleBits and writes each one back in place
 * as its bitwise complement within that width, row by row. The base class receives the sum of all
 * widths, which is the bit count of one pixel. WriteRows calls InvertSamples once per row, and the
 * bit position reached at the end of a row is stored in bitOffset, so the next row can start
 * partway through a byte. accumulator and bitCount carry a partly read sample from one call to the
 * next, and ResetState clears all three fields.
 */
using System;
#nullable disable

#nullable enable
    internal sealed class BitSequenceDecoder : ArrayTransformBase
    {
      private readonly ushort[] sampleBits;
      private int bitCount;
      private int accumulator;
      private int bitOffset;

      public BitSequenceDecoder(ushort[] sampleBits, int width, int height, IntRect bounds)
        : base(BitSequenceDecoder.SumBits(sampleBits), width, height, bounds)
      {
        this.sampleBits = sampleBits;
      }

      /// <summary>
      /// Each row is processed with a count of 1, and byteIndex advances by ref. rowIndex moves
      /// forward by rowCount only after every row is done.
      /// </summary>
      protected override void WriteRows(ref int rowIndex, byte[] buffer, int byteIndex, int length, int rowCount)
      {
        for (int row = 0; row < rowCount; ++row)
          this.InvertSamples(buffer, ref byteIndex, this.bitOffset, 1);
        rowIndex = rowIndex + rowCount;
      }

      protected override void ResetState()
      {
        this.bitCount = 0;
        this.accumulator = 0;
        this.bitOffset = 0;
      }

      private static int SumBits(ushort[] bits)
      {
        int total = 0;
        for (int index = 0; index < bits.Length; ++index)
          total += (int) bits[index];
        return total;
      }

      /// <summary>
      /// remaining is a bit budget equal to count times d(), and each pass of the outer loop walks
      /// every width in sampleBits once. Bits are read least significant first from position
      /// bitIndex in the current byte, never past the end of that byte, so a 6-bit sample starting
      /// at bit 4 is read as 4 bits and then 2 bits from the next byte. writeByte and writeBit keep
      /// the sample's starting position so the inverted value overwrites the same bits.
      /// </summary>
      private void InvertSamples(byte[] buffer, ref int byteIndex, int bitIndex, int count)
      {
        int remaining = (int) ((long) count * (long) this.d());
        while (remaining > 0)
        {
          int sampleIndex = 0;
          while (sampleIndex < this.sampleBits.Length)
          {
            int sampleWidth = (int) this.sampleBits[sampleIndex];
            int writeByte = byteIndex;
            int writeBit = bitIndex;
            while (this.bitCount < sampleWidth)
            {
              int take = Math.Min(sampleWidth - this.bitCount, 8 - bitIndex);
              int mask = 0;
              for (int bit = 0; bit < take; ++bit)
                mask = mask << 1 | 1;
              int shiftedMask = mask << bitIndex;
              this.accumulator <<= take;
              this.accumulator |= (((int) buffer[byteIndex] & shiftedMask) >> bitIndex);
              int consumed = Math.Min(take, remaining);
              this.bitCount += consumed;
              remaining -= consumed;
              bitIndex += consumed;
              if (bitIndex == 8)
              {
                bitIndex = 0;
                ++byteIndex;
              }
            }
            while (this.bitCount >= sampleWidth)
            {
              int value = this.accumulator;
              // Example: width 4 and value 3 give 15 - 3 = 12.
              int inverted = (1 << sampleWidth) - 1 - value;
              this.WriteBits(buffer, writeByte, writeBit, sampleWidth, inverted);
              ++sampleIndex;
              this.bitCount -= sampleWidth;
              writeBit += sampleWidth;
              if (writeBit > 7)
              {
                writeByte += writeBit / 8;
                writeBit %= 8;
              }
              if (sampleIndex != this.sampleBits.Length)
                sampleWidth = (int) this.sampleBits[sampleIndex];
              else
                break;
            }
          }
        }
        this.bitOffset = bitIndex;
      }

      /// <summary>
      /// Writes the low bitLength bits of value starting at bitIndex, highest bits first, and
      /// clears only the masked bits of each byte before setting them. Example: bitLength 6 at
      /// bitIndex 4 puts value bits 5..2 into bits 4..7 of the first byte, then bits 1..0 into bits
      /// 0..1 of the next byte.
      /// </summary>
      private void WriteBits(byte[] buffer, int byteIndex, int bitIndex, int bitLength, int value)
      {
        int remaining = bitLength;
        while (remaining > 0)
        {
          int chunk = Math.Min(remaining, 8 - bitIndex);
          int mask = ((1 << chunk) - 1) << bitIndex;
          byte bits = (byte) (value >> remaining - chunk & (1 << chunk) - 1);
          byte shifted = (byte) ((uint) bits << bitIndex);
          buffer[byteIndex] &= (byte) ((uint) mask ^ (uint) byte.MaxValue);
          buffer[byteIndex] |= (byte) ((uint) shifted & (uint) mask);
          remaining -= chunk;
          bitIndex = 0;
          ++byteIndex;
        }
      }
    }
