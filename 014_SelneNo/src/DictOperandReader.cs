/*
 * Decodes operands of a byte-encoded dictionary whose layout matches CFF DICT data, reading from
 * the buffer at the inherited cursor cyot. A caller classifies the byte under the cursor with
 * GetOperandKind, then calls ReadInteger, ReadReal or ReadStandardString. Each reader leaves the
 * cursor on the last byte it consumed and does not move it past that byte. EncodeInteger produces
 * the 5-byte form that ReadInteger's prefix-29 branch reads back.
 */
using System.Globalization;
using System.Text;

internal sealed class DictOperandReader : SequenceCursor
{
    public DictOperandReader(ByteSegmentBuffer buffer)
        : base(buffer)
    {
    }

    /// <summary>
    /// Bytes 28, 29 and 32–254 start integers and 30 starts a real. Everything else (0–27, 31 and
    /// 255) counts as an operator.
    /// </summary>
    public ActionKind GetOperandKind()
    {
        byte b = cyos[cyot];
        if ((b >= 28 && b <= 29) || (b >= 32 && b <= 254))
        {
            return ActionKind.Integer;
        }
        if (b == 30)
        {
            return ActionKind.Real;
        }
        return ActionKind.Operator;
    }

    public int ReadInteger()
    {
        // The first byte sets the width: 28 takes two more bytes, 29 takes four, 32–246 stand
        // alone and 247–254 take one more. If the buffer is too short for the extra bytes, 0 is
        // returned and the cursor does not move.
        byte b = cyos[cyot];
        if (b == 28)
        {
            if (cyot + 2 < cyos.CurrentLength())
            {
                int high = cyos[++cyot];
                int low = cyos[++cyot];
                // The cast to short sign-extends the 16-bit value, so the bytes FF 38 give -200.
                return (short)((high << 8) | low);
            }
        }
        else if (b == 29)
        {
            if (cyot + 4 < cyos.CurrentLength())
            {
                int byte1 = cyos[++cyot];
                int byte2 = cyos[++cyot];
                int byte3 = cyos[++cyot];
                int byte4 = cyos[++cyot];
                // Big-endian order, so the bytes 00 00 01 00 give 256.
                return (byte1 << 24) | (byte2 << 16) | (byte3 << 8) | byte4;
            }
        }
        else
        {
            if (b <= 246)
            {
                // The one-byte form covers -107..107, for example 139 gives 0 and 32 gives -107.
                return b - 139;
            }
            if (b <= 250)
            {
                if (cyot + 1 < cyos.CurrentLength())
                {
                    int next = cyos[++cyot];
                    // Bytes 247–250 cover 108..1131: 247 followed by 0 gives 108, and 250 followed
                    // by 255 gives 3*256+255+108 = 1131.
                    return (b - 247) * 256 + next + 108;
                }
            }
            else if (b <= 254 && cyot + 1 < cyos.CurrentLength())
            {
                int next = cyos[++cyot];
                // Bytes 251–254 mirror that range as -108..-1131, for example 251 followed by 0
                // gives -108.
                return -((b - 251) * 256) - next - 108;
            }
        }
        // Also reached for byte 255 and whenever a length check fails.
        return 0;
    }

    public double ReadReal()
    {
        // The pre-increment steps off the prefix byte 30. Each following byte holds two nibbles,
        // high one first.
        byte b = cyos[++cyot];
        StringBuilder stringBuilder = new StringBuilder();
        bool highNibble = true;
        bool done = false;
        while (!done)
        {
            byte nibble;
            if (highNibble)
            {
                nibble = (byte)(b >> 4);
            }
            else
            {
                nibble = (byte)(b & 0xF);
            }
            if (nibble >= 0 && nibble <= 9)
            {
                stringBuilder.Append(nibble);
            }
            else
            {
                // Nibble 13 matches no case and adds nothing to the text.
                switch (nibble)
                {
                    case 10:
                        // The invariant separator matches the invariant culture used by
                        // double.Parse below.
                        stringBuilder.Append(CultureInfo.InvariantCulture.NumberFormat.NumberDecimalSeparator);
                        break;
                    case 11:
                        stringBuilder.Append('E');
                        break;
                    case 12:
                        stringBuilder.Append(StringTable.GetString(1523055887));
                        break;
                    case 14:
                        stringBuilder.Append('-');
                        break;
                    case 15:
                        // On nibble 15 the cursor stays on the byte that holds it, whether 15 was
                        // the high or the low nibble.
                        done = true;
                        break;
                }
            }
            if (!done)
            {
                highNibble = !highNibble;
                // A new byte is fetched only after the low nibble is used. For example, 1E 1A 2F
                // yields "1", ".", "2", stops at F and parses 1.2.
                if (highNibble)
                {
                    b = cyos[++cyot];
                }
            }
        }
        // If the terminator comes before any digit, the text is empty and double.Parse throws
        // FormatException.
        return double.Parse(stringBuilder.ToString(), CultureInfo.InvariantCulture);
    }

    public string ReadStandardString()
    {
        // Bytes above 31 are rejected. Byte 12 is an escape whose following byte picks from a
        // second set of names; the cursor moves onto that byte only when it exists.
        byte b = cyos[cyot];
        if (b > 31)
        {
            throw new ProcessingException7(StringTable.GetString(1523041148));
        }
        switch (b)
        {
            case 0:
                return StringTable.GetString(1523041079);
            case 1:
                return StringTable.GetString(1523041277);
            case 2:
                return StringTable.GetString(1523041239);
            case 3:
                return StringTable.GetString(1523040894);
            case 4:
                return StringTable.GetString(1523041248);
            case 5:
                return StringTable.GetString(1523041220);
            case 12:
                if (cyot + 1 < cyos.CurrentLength())
                {
                    cyot++;
                    int code = cyos[cyot];
                    switch (code)
                    {
                        case 0:
                            return StringTable.GetString(1523040996);
                        case 1:
                            return StringTable.GetString(1523040964);
                        case 2:
                            return StringTable.GetString(1523040814);
                        case 3:
                            return StringTable.GetString(1523040930);
                        case 4:
                            return StringTable.GetString(1523040922);
                        case 5:
                            return StringTable.GetString(1523040980);
                        case 6:
                            return StringTable.GetString(1523055997);
                        case 7:
                            return StringTable.GetString(1523040873);
                        case 8:
                            return StringTable.GetString(1523040792);
                        case 20:
                            return StringTable.GetString(1523055943);
                        case 21:
                            return StringTable.GetString(1523040856);
                        case 22:
                            return StringTable.GetString(1523040945);
                        case 23:
                            return StringTable.GetString(1523055923);
                        case 30:
                            return StringTable.GetString(1523055919);
                        case 31:
                            return StringTable.GetString(1523055976);
                        case 32:
                            return StringTable.GetString(1523055889);
                        case 33:
                            return StringTable.GetString(1523040778);
                        case 34:
                            return StringTable.GetString(1523041176);
                        case 35:
                            return StringTable.GetString(1523041049);
                        case 36:
                            return StringTable.GetString(1523041039);
                        case 37:
                            return StringTable.GetString(1523041161);
                        case 38:
                            return StringTable.GetString(1523041205);
                    }
                }
                // Unlisted escape codes and a missing second byte fall back to the same string as
                // unknown single-byte codes.
                return StringTable.GetString(1523041101);
            default:
                return StringTable.GetString(1523041101);
            case 13:
                return StringTable.GetString(1523041210);
            case 14:
                return StringTable.GetString(1523040843);
            case 15:
                return StringTable.GetString(1523041061);
            case 16:
                return StringTable.GetString(1523041195);
            case 17:
                return StringTable.GetString(1523040828);
            case 18:
                return StringTable.GetString(1523041067);
        }
    }

    /// <summary>
    /// Always writes the 5-byte form, even for small values. For example, 256 becomes 29 00 00 01
    /// 00 and -1 becomes 29 FF FF FF FF.
    /// </summary>
    public static byte[] EncodeInteger(int value)
    {
        return new byte[5]
        {
            29,
            (byte)(value >> 24),
            (byte)(value >> 16),
            (byte)(value >> 8),
            (byte)value
        };
    }
}
