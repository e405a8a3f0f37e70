/*
 * Reads fixed-width items, most significant bit first, from byte chunks supplied by a ByteSource.
 * _bits accumulates bytes shifted in from the right. _leftBits counts how many bits of the newest
 * byte are already consumed, so the constructor's 8 means nothing is pending and the first read
 * must load a byte.
 */
using System;

internal sealed partial class BitBufferDecoder : BitDecoderBase
{
    public BitBufferDecoder(ByteSource source, int itemSize) : base(itemSize, DecoderMode.MsbFirst)
    {
        _leftBits = 8;
        if (source == null)
        {
            throw new ArgumentNullException(StringTable.GetString(-933985079));
        }

        _byteSource = source;
    }

    protected override int ToZeroBased(int v)
    {
        return v - 1;
    }

    protected override BitReadResult ReadBit()
    {
        // Example, item size 3: 8+3=11 loads a byte and leaves 3, so the shift is 5 and the top
        // three bits come back. The next read makes 6 with no load (shift 2). The third makes 9,
        // loads a byte and leaves 1, returning two old bits and one new.
        _leftBits += GetItemSize();

        BitReadResult value = default(BitReadResult);
        value.Success = true;
        while (_leftBits > 8)
        {
            if (_dataOffset < _dataEnd)
            {
                _bits = (_bits << 8) | _dataBuffer[_dataOffset++];
                _leftBits -= 8;
            }
            else
            {
                // When the chunk is used up, the next chunk replaces it and the loop retries; a
                // zero-length chunk simply leads to another fetch.
                ReadChunk chunk = _byteSource.ReadNextChunk();
                // A non-zero status stops loading and reports failure, yet the value below is
                // still computed from the bits already held.
                if (chunk.Status != 0)
                {
                    value.Success = false;
                    value.Error = chunk.ErrorCode;
                    break;
                }

                _dataBuffer = chunk.Buffer;
                _dataEnd = chunk.Length;
                _dataOffset = 0;
            }
        }

        value.Value = (_bits >> (8 - _leftBits)) & GetMask();

        return value;
    }
}
