/*
 * Turns the input bytes in booy into an output byte array, with one call to Advance per input
 * index and every emitted byte passed through the compressor's Encode. When the owner's bpdz() is
 * true, the input is read as hex text with two digits per byte. Otherwise it is read as segments,
 * each led by a six-byte header whose bytes are not emitted. ResetState must run before any input
 * because it creates the compressor, and Finish copies the written bytes into the array that
 * GetDecodedBytes returns.
 */
using System;
using System.Collections.Generic;

internal sealed class HexStreamDecoder : ChainedRuleBase
{
    private PngCompressor compressor;
    private ByteBuffer3 buffer;
    private byte[] decodedBytes;
    /// <summary>
    /// Holds the segment bytes still to copy, and int.MaxValue means all remaining input is copied.
    /// </summary>
    private int remainingCount;
    private List<byte> header;
    /// <summary>
    /// Holds the first hex digit of a pair until its partner arrives.
    /// </summary>
    private int nibbleCount;
    private byte[] nibbles = new byte[2];

    public HexStreamDecoder(DecodeContext context, ChainedRuleBase parent)
        : base(context, parent)
    {
        boow = new byte[4][]
        {
            System.Text.Encoding.ASCII.GetBytes(StringDecoder.DecodeString(312481779)),
            System.Text.Encoding.ASCII.GetBytes(StringDecoder.DecodeString(312481688)),
            System.Text.Encoding.ASCII.GetBytes(StringDecoder.DecodeString(312481726)),
            System.Text.Encoding.ASCII.GetBytes(StringDecoder.DecodeString(312481607))
        };
        boov = new byte[1][]
        {
            System.Text.Encoding.ASCII.GetBytes(StringDecoder.DecodeString(312481644))
        };
        header = new List<byte>(6);
    }

    public byte[] GetDecodedBytes()
    {
        return this.decodedBytes;
    }

    public override void ResetState()
    {
        compressor = new PngCompressor(default(PngCompressor.CipherKind));
        remainingCount = 0;
        nibbleCount = 0;
        header.Clear();
        buffer = null;
        base.ResetState();
    }

    protected override void Finish()
    {
        decodedBytes = new byte[buffer.GetPosition()];
        Array.Copy(buffer.GetBuffer(), 0, decodedBytes, 0, buffer.GetPosition());
        buffer = null;
        base.Finish();
    }

    protected override void Advance(int index)
    {
        bool flag = false;
        byte current = this.booy[index];
        if (buffer == null)
        {
            // The buffer is allocated on the first byte, sized from the input still left at that
            // index.
            if (this.GetOwner().bpdz())
                buffer = new ByteBuffer3(this.booy.Length - index / 2);
            else
                buffer = new ByteBuffer3(this.booy.Length - index);
        }
        if (this.GetOwner().bpdz())
        {
            byte nibble;
            // Bytes that are not hex digits are skipped without dropping a pending digit, so "4 1"
            // still yields 0x41.
            if (TryParseHexDigit(this.booy[index], out nibble))
            {
                this.nibbles[this.nibbleCount++] = nibble;
                if (this.nibbleCount >= 2)
                {
                    // The high digit comes first, so "4F" gives 16*4+15 = 79.
                    current = (byte)(16 * this.nibbles[0] + this.nibbles[1]);
                    flag = true;
                    this.nibbleCount = 0;
                }
            }
        }
        else if (this.remainingCount > 0)
        {
            flag = true;
        }
        else
        {
            // The first header byte must be 128 and the second must be 1 or 2. Otherwise the rest
            // of the input, starting with the held 128 or with this byte, is copied as-is.
            if (this.header.Count == 0 && this.booy[index] != (byte)128 || this.header.Count == 1 && this.booy[index] != (byte)2 && this.booy[index] != (byte)1)
            {
                this.remainingCount = int.MaxValue;
                flag = true;
                // A held 128 was not emitted when it arrived, so it is written before the current
                // byte.
                if (this.header.Count == 1)
                    this.buffer.WriteByte(this.compressor.Encode(this.header[0]));
            }
            this.header.Add(this.booy[index]);
            if (this.header.Count == 6)
            {
                // Bytes 2 to 5 form a little-endian length, so 0x10, 0x02, 0, 0 gives 16 + 2*256 =
                // 528 bytes to copy.
                this.remainingCount = (int)this.header[5] << 24;
                this.remainingCount += (int)this.header[4] << 16;
                this.remainingCount += (int)this.header[3] << 8;
                this.remainingCount += (int)this.header[2];
                this.header.Clear();
            }
        }
        if (flag)
        {
            this.buffer.WriteByte(this.compressor.Encode(current));
            // Only segment mode counts down, and at zero the next byte is read as a new header.
            if (!this.GetOwner().bpdz())
                --this.remainingCount;
        }

        base.Advance(index);
    }

    /// <summary>
    /// Maps '0'-'9' to 0-9 and both 'A'-'F' and 'a'-'f' to 10-15, so 'c' (99) - 87 = 12. On failure
    /// b holds the input byte unchanged.
    /// </summary>
    private static bool TryParseHexDigit(byte a, out byte b)
    {
        if (a >= 48 && a <= 57)
        {
            b = (byte)(a - 48);
            return true;
        }
        if (a >= 65 && a <= 70)
        {
            b = (byte)(a - 55);
            return true;
        }
        if (a >= 97 && a <= 102)
        {
            b = (byte)(a - 87);
            return true;
        }
        b = a;
        return false;
    }
}
