/*
 * Converts between a byte array and Buffer, where each stored 16-bit value carries 14 data bits,
 * so four values hold seven bytes (4 × 14 = 56 = 7 × 8). SetBytes packs bytes into Buffer and
 * clears its last slot. GetBytes first rotates each stored value through BitRotator.Rotate by
 * CodecLayout.GetShift() and then unpacks it. CodecLayout.GetCharCount() sets how many values are
 * used; a count with remainder 2 after dividing by 4 adds a tail of two values and four bytes.
 */
using System;

/// <summary>
/// Packs every seven bytes into four 16-bit values and back.
/// </summary>
internal sealed class Base64Codec : BaseCodec
{
    internal Base64Codec(CodecOptions student)
        : base(student)
    { }

    private static readonly int s_blockSize = 1376;
    /// <summary>
    /// Derived from the block size: 1376 / 4 = 344 and 1376 / 16 = 86.
    /// </summary>
    private static readonly int s_quarterSize = s_blockSize / 4;
    private static readonly int s_sixteenthSize = s_blockSize / 16;

    /// <summary>
    /// Unpacks the stored values into bytes.
    /// </summary>
    public override byte[] GetBytes(int k)
    {
        // k must cover the bytes written below: 7 per full group of four values, plus 4 more when
        // the tail case applies.
        byte[] octs = new byte[k];
        short[] s = new short[4];
        int i = 0;
        for (; i < CodecLayout.GetCharCount() / 4; i++)
        {
            for (int j = 0; j < 4; j++)
            {
                s[j] = (short)BitRotator.Rotate(Buffer[4 * i + j] & 0xFFFFu, (uint)CodecLayout.GetShift());
            }
            octs[7 * i] = (byte)s[0];
            // Byte 1 takes bits 8–13 of value 0 and the low 2 bits of value 1; for example, s[0] =
            // 0x3FFF and s[1] = 0 give bytes 0xFF and 0x3F.
            octs[7 * i + 1] = (byte)((s[0] >> 8) | ((s[1] & 3) << 6));
            octs[7 * i + 2] = (byte)(s[1] >> 2);
            octs[7 * i + 3] = (byte)((s[1] >> 10) | ((s[2] & 15) << 4));
            octs[7 * i + 4] = (byte)(s[2] >> 4);
            octs[7 * i + 5] = (byte)((s[2] >> 12) | ((s[3] & 63) << 2));
            octs[7 * i + 6] = (byte)(s[3] >> 6);
        }

        // With two values left over, their 28 bits fill only four bytes, so the last byte takes
        // just the top 4 of value 1's 14 bits.
        if (CodecLayout.GetCharCount() % 4 == 2)
        {
            s[0] = (short)BitRotator.Rotate(Buffer[CodecLayout.GetCharCount() - 2] & 0xFFFFu, (uint)CodecLayout.GetShift());
            s[1] = (short)BitRotator.Rotate(Buffer[CodecLayout.GetCharCount() - 1] & 0xFFFFu, (uint)CodecLayout.GetShift());
            octs[7 * i] = (byte)s[0];
            octs[7 * i + 1] = (byte)((s[0] >> 8) | ((s[1] & 3) << 6));
            octs[7 * i + 2] = (byte)(s[1] >> 2);
            octs[7 * i + 3] = (byte)(s[1] >> 10);
        }
        return octs;
    }

    /// <summary>
    /// Packs the bytes into the stored values.
    /// </summary>
    /// <param name="bytes"></param>
    public override void SetBytes(byte[] bytes)
    {
        int i = 0;
        for (; i < CodecLayout.GetCharCount() / 4; i++)
        {
            // Value 0 takes byte 0 and the low 6 bits of byte 1; for example, bytes 0xFF and 0x3F
            // give 0x3FFF. Bytes 1–6 are split the same way across values 1–3.
            Buffer[4 * i] = (ushort)((bytes[7 * i] & 0xFF) | ((bytes[7 * i + 1] & 0xFF) & 63) << 8);
            Buffer[4 * i + 1] = (ushort)((bytes[7 * i + 1] & 0xFF) >> 6 | (bytes[7 * i + 2] & 0xFF) << 2 | (bytes[7 * i + 3] & 0xF) << 10);
            Buffer[4 * i + 2] = (ushort)((bytes[7 * i + 3] & 0xFF) >> 4 | (bytes[7 * i + 4] & 0xFF) << 4 | (bytes[7 * i + 5] & 0x3) << 12);
            Buffer[4 * i + 3] = (ushort)((bytes[7 * i + 5] & 0xFF) >> 2 | (bytes[7 * i + 6] & 0xFF) << 6);
        }

        if (CodecLayout.GetCharCount() % 4 == 2)
        {
            // The tail stores only two values from four bytes, so bytes must hold at least 7 ×
            // (count / 4) + 4 entries in this case.
            Buffer[4 * i] = (ushort)(bytes[7 * i] | (bytes[7 * i + 1] & 63) << 8);
            Buffer[4 * i + 1] = (ushort)(bytes[7 * i + 1] >> 6 | bytes[7 * i + 2] << 2 | (bytes[7 * i + 3] & 15) << 10);
        }
        // The last Buffer slot is cleared after packing; when the values fill the buffer up to its
        // end, this overwrites the last packed value.
        Buffer[CodecLayout.GetBufferLength() - 1] = 0;
    }
}
