/*
 * Reads codes of the current code size, most significant bit first, from byte blocks that an
 * IRecoverySource hands out one at a time, and returns each code as a TaggedValue.
 */
using System;

internal sealed class BitStreamReader : LzwDecoder
{
    private readonly IRecoverySource source;

    private byte[] buffer;

    private int bufferLength;

    private int bitBuffer;

    private int bufferPosition;

    /// <summary>
    /// Holds 8 minus the number of unread bits left in the newest buffered byte, so the starting
    /// value of 8 means no bits are pending.
    /// </summary>
    private int bitCount = 8;

    public BitStreamReader(IRecoverySource data, int width) : base(width, BitStream.T6)
    {
        if (data == null) throw new ArgumentNullException("data");
        this.source = data;
    }

    protected override int AdjustCodeLimit(int codeLimit)
    {
        return codeLimit - 1;
    }

    protected override TaggedValue ReadSymbol()
    {
        // Example with 9-bit codes from the start: 8+9=17, two bytes are shifted in (17 to 9 to
        // 1), and the code is the top 9 of those 16 bits, leaving 7 bits for the next read.
        this.bitCount += this.GetCurrentCodeSize();
        TaggedValue result;
        result = default(TaggedValue);
        result.IsValid = true;
        while (this.bitCount > 8)
        {
            if (this.bufferPosition < this.bufferLength)
            {
                this.bitBuffer = (this.bitBuffer << 8) | this.buffer[this.bufferPosition++];
                this.bitCount -= 8;
            }
            else
            {
                var entry = this.source.GetRecovery();
                // A nonzero Source stops the read with IsValid false and the entry's Label, but Id
                // is still formed from the bits already buffered.
                if ((int)entry.Source != 0)
                {
                    result.IsValid = false;
                    result.Label = entry.Label;
                    break;
                }
                this.buffer = entry.Data;
                this.bufferLength = entry.Count;
                this.bufferPosition = 0;
            }
        }
        result.Id = this.bitBuffer >> (8 - this.bitCount) & this.GetMaxCode();
        return result;
    }
}
