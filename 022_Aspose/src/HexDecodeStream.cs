/// <summary>
/// Decodes bytes that ProcessByte reads one index at a time from szy into a dcn output, and Finish
/// copies them into the array that GetResult returns. When okf().GetIsEnabled() is true the input
/// is read as hex text; otherwise it is read as segments with a 6-byte header, or passed through
/// whole if it does not start with one. Every byte that is emitted goes through config.zzy first.
/// Reset creates config and clears the state, so it must run before use.
/// </summary>
internal sealed class HexDecodeStream : BaseNode
{
    private PortConfig config;
    private dcn output;
    private byte[] result;
    private int remainingBytes;
    private System.Collections.Generic.List<byte> header;
    private int nibbleCount;

    private readonly byte[] nibbles = new byte[2];

    public HexDecodeStream(PixelBufferOptions options, BaseNode parent)
        : base(options, parent)
    {
        szw = new byte[][]
                  {
                      System.Text.Encoding.ASCII.GetBytes(StringTable.DecodeString(2109581358)),
                      System.Text.Encoding.ASCII.GetBytes(StringTable.DecodeString(2109581383)),
                      System.Text.Encoding.ASCII.GetBytes(StringTable.DecodeString(2109581437)),
                      System.Text.Encoding.ASCII.GetBytes(StringTable.DecodeString(2109583258))
                  };
        szv = new byte[][] { System.Text.Encoding.ASCII.GetBytes(StringTable.DecodeString(2109583283)) };
        header = new System.Collections.Generic.List<byte>(6);
    }

    public byte[] GetResult()
    {
        return result;
    }

    public override void Reset()
    {
        config = new PortConfig(PortConfig.ConfigMode.Compression);
        remainingBytes = 0;
        nibbleCount = 0;
        header.Clear();
        output = null;

        base.Reset();
    }

    protected override void Finish()
    {
        // result is exactly output.ashl() bytes long, taken from the start of output.yer().
        result = new byte[output.ashl()];
        System.Array.Copy(output.yer(), 0, result, 0, output.ashl());
        output = null;

        base.Finish();
    }

    protected override void ProcessByte(int index)
    {
        bool emit = false;
        byte value = szy[index];

        // Created on the first byte, sized from szy.Length and the current index.
        if (output == null)
        {
            if (okf().GetIsEnabled())
            {
                output = new dcn(szy.Length - index / 2);
            }
            else
            {
                output = new dcn(szy.Length - index);
            }
        }

        if (okf().GetIsEnabled())
        {
            byte digit;
            // Bytes that are not hex digits, such as spaces, are skipped without breaking a
            // half-read pair.
            if (TryParseHexDigit(szy[index], out digit))
            {
                nibbles[nibbleCount++] = digit;

                if (nibbleCount >= 2)
                {
                    // The first digit is the high nibble, so '4' then 'f' gives 0x4F.
                    value = (byte)(16 * nibbles[0] + nibbles[1]);
                    emit = true;

                    nibbleCount = 0;
                }
            }
        }
        else
        {
            if (remainingBytes > 0)
            {
                emit = true;
            }
            else
            {
                // A header must begin with 128 and then 1 or 2; anything else makes the data
                // unframed, and every byte from here on is emitted, since remainingBytes can no
                // longer run out.
                if ((header.Count == 0 && szy[index] != 128) || (header.Count == 1 && szy[index] != 2 && szy[index] != 1))
                {
                    remainingBytes = int.MaxValue;
                    emit = true;
                    if (header.Count == 1)
                    {
                        // The 128 already held in the header is emitted ahead of the byte that did
                        // not match, so it is not lost.
                        output.yer(config.zzy(header[0]));
                    }
                }

                header.Add(szy[index]);

                // Header bytes are not emitted; bytes 2 to 5 give the length, low byte first, so
                // 80 01 05 00 00 00 lets the next 5 bytes through before a new header.
                if (header.Count == 6)
                {
                    remainingBytes = header[5] << 24;
                    remainingBytes += header[4] << 16;
                    remainingBytes += header[3] << 8;
                    remainingBytes += header[2];

                    header.Clear();
                }
            }
        }

        if (emit)
        {
            output.yer(config.zzy(value));
            if (!okf().GetIsEnabled())
            {
                remainingBytes--;
            }
        }

        base.ProcessByte(index);
    }

    private static bool TryParseHexDigit(byte character, out byte digit)
    {
        digit = character;

        if (digit >= 48 && digit <= 57)
        {
            digit = (byte)(digit - 48);
            return true;
        }

        if (digit >= 65 && digit <= 70)
        {
            digit = (byte)(digit - 55);

            return true;
        }

        if (digit >= 97 && digit <= 102)
        {
            digit = (byte)(digit - 87);

            return true;
        }

        return false;
    }
}
