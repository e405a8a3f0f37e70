/*
 * Checks an 8-byte frame header and, when every check passes, builds a new decoder from the bit
 * depth, the size and a copy of the payload.
 */
using System;

internal sealed partial class RleDecoder3 : FrameCodec
{
    protected override int GetHeaderSize()
    {
        return 8;
    }

    protected override byte FillValue()
    {
        return 1;
    }

    /// <summary>
    /// Byte 0 must be 1 and byte 2 must be a bit depth of 1 or 8. Bytes 4-5 give the width and
    /// bytes 6-7 the height, both little-endian, so 0x40,0x01 gives 320. At least length bytes must
    /// follow the header.
    /// </summary>
    protected override bool TryDecode(int length, byte[] data, out FrameCodec codec)
    {
        codec = null;
        if (data.Length < GetHeaderSize())
        {
            return false;
        }
        if (data[0] != FillValue())
        {
            return false;
        }
        int bitDepth = data[2];
        if (bitDepth != 1 && bitDepth != 8)
        {
            return false;
        }
        int width = data[4] + data[5] * 256;
        if (width <= 0)
        {
            return false;
        }
        int height = data[6] + data[7] * 256;
        if (height <= 0)
        {
            return false;
        }
        if (data.Length - GetHeaderSize() < length)
        {
            return false;
        }
        byte[] payload = new byte[length];
        Array.Copy(data, GetHeaderSize(), payload, 0, length);
        codec = new RleDecoder3(bitDepth, height, width, payload);
        return true;
    }
}
