/*
 * Reads variable-width codes from chunks supplied by a BitSource, most significant bit first, and
 * keeps leftover bits between calls. ToZeroBased subtracts one from each code. ResetMask must run
 * after the code size changes.
 */
using System;

internal sealed partial class BitReader : DecoderBase
{
    public BitReader(BitSource source, int codeSize) : base(codeSize, BlockFlags.MsbFirst)
    {
        bitOffset = 8;
        if (source == null)
        {
            throw new ArgumentNullException(StringTable.GetString(-934184954));
        }

        this.source = source;
        mask = (1 << GetCodeSize()) - 1;
    }

    protected override int ToZeroBased(int code)
    {
        return code - 1;
    }

    protected override BitResult ReadCode()
    {
        // bitOffset counts the bits still owed beyond the last loaded byte, and 8 means none are
        // pending. With 9-bit codes from the start, 8+9=17 loads two bytes and brings it down to
        // 1, then the top 9 of those 16 bits are returned.
        bitOffset += GetCodeSize();
        BitResult result = default(BitResult);
        result.IsValid = true;
        while (bitOffset > 8)
        {
            if (bufferPosition < bufferLength)
            {
                bitBuffer = (bitBuffer << 8) | buffer[bufferPosition++];
                bitOffset -= 8;
            }
            else
            {
                ByteChunk chunk = source.ReadChunk();
                if ((int)chunk.Flags != 0)
                {
                    result.IsValid = false;
                    result.Error = chunk.Error;
                    break;
                }

                buffer = chunk.Data;
                bufferLength = chunk.Length;
                bufferPosition = 0;
            }
        }

        result.Value = (bitBuffer >> (8 - bitOffset)) & mask;
        return result;
    }

    protected override void ResetMask()
    {
        mask = (1 << GetCodeSize()) - 1;
    }
}
