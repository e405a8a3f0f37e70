/*
 * Expands packed one-bit pixel rows into bytes. Each source byte becomes up to eight values, 255
 * for a set bit and 0 for a clear one, taken from the most significant bit first. The values wait
 * in a queue and ReadByte hands them out one per call.
 */
using System.Collections.Generic;
using System.IO;

internal sealed class BitUnpackStream : SeekableStreamWrapper
{
    private static readonly int[] BitMasks = { 0x80, 0x40, 0x20, 0x10, 0x08, 0x04, 0x02, 0x01 };

    private readonly Queue<int> bits = new Queue<int>(8);

    private readonly int paddingBits;

    private readonly int bytesPerRow;

    private int byteIndex;

    public BitUnpackStream(Stream baseStream, int width)
        : base(baseStream)
    {
        this.bytesPerRow = (width + 7) / 8;
        // Width 10 gives bytesPerRow 2 and 10/8 = 1, so paddingBits = 16 - 10 = 6. Widths that are
        // multiples of 8 keep paddingBits at 0.
        if (this.bytesPerRow - (width / 8) == 1)
        {
            this.paddingBits = (this.bytesPerRow * 8) - width;
        }
    }

    public override int ReadByte()
    {
        if (this.bits.Count == 0)
        {
            var value = base.ReadByte();
            if (value == -1)
            {
                return value;
            }

            this.byteIndex = this.byteIndex + 1;
            // byteIndex counts source bytes, so a multiple of bytesPerRow marks the last byte of a
            // row, which yields 8 - paddingBits values (2 for width 10). A width of 0 makes
            // bytesPerRow 0, and this modulo then throws DivideByZeroException.
            int bitCount = this.byteIndex % this.bytesPerRow == 0 ? 8 - this.paddingBits : 8;
            for (int bit = 0; bit < bitCount; bit++)
            {
                this.bits.Enqueue((value & BitUnpackStream.BitMasks[bit]) == 0 ? 0 : 255);
            }
        }

        return this.bits.Dequeue();
    }
}
