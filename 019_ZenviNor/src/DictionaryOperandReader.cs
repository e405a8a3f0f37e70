/*
 * Decodes operands and operator codes from the byte sequence held by SequenceCursor, reading at
 * the cursor position fgse. A caller peeks at the kind of the current byte and then calls the
 * matching reader. Each reader leaves fgse on the last byte it consumed, not past it. Integers
 * come in one-, two-, three- and five-byte forms, reals as a nibble-packed decimal string, and
 * operators as one byte or a pair that starts with 12. EncodeInteger writes the five-byte form
 * that ReadInteger reads back.
 */
using System.Globalization;
using System.Text;

internal sealed class DictionaryOperandReader : SequenceCursor
{
    public ValueKind2 PeekOperandKind()
    {
        byte current = source[fgse];
        // Bytes 28, 29 and 32 to 254 start integers, and 30 starts a real. Everything else (0 to
        // 27, 31 and 255) is treated as an operator.
        if ((current >= 28 && current <= 29) || (current >= 32 && current <= 254))
        {
            return ValueKind2.Integer;
        }
        if (current == 30)
        {
            return ValueKind2.Real;
        }
        return ValueKind2.Operator;
    }

    public int ReadInteger()
    {
        byte first = source[fgse];
        // Prefix 28 means a signed 16-bit big-endian value; for example, 0xFF 0xFE gives -2
        // through the short cast.
        if (first == 28)
        {
            // If the bytes run out, the method falls through to return 0 without moving fgse.
            if (fgse + 2 < source.GetCurrentLength())
            {
                byte high = source[++fgse];
                return (short)((high << 8) | source[++fgse]);
            }
        }
        else if (first == 29)
        {
            if (fgse + 4 < source.GetCurrentLength())
            {
                byte byte1 = source[++fgse];
                int byte2 = source[++fgse];
                int byte3 = source[++fgse];
                // Prefix 29 means a 32-bit big-endian value, the form EncodeInteger produces.
                return (byte1 << 24) | (byte2 << 16) | (byte3 << 8) | source[++fgse];
            }
        }
        else
        {
            if (first <= 246)
            {
                // Single-byte form: 32 gives -107, 139 gives 0 and 246 gives 107.
                return first - 139;
            }
            if (first <= 250)
            {
                if (fgse + 1 < source.GetCurrentLength())
                {
                    int next = source[++fgse];
                    // Bytes 247 to 250 plus one following byte give 108 to 1131; for example, 250
                    // then 255 is 3*256+255+108 = 1131.
                    return (first - 247) * 256 + next + 108;
                }
            }
            else if (first <= 254 && fgse + 1 < source.GetCurrentLength())
            {
                int next = source[++fgse];
                // Bytes 251 to 254 give the same range negated: 251 then 0 is -108, and 254 then
                // 255 is -1131.
                return -((first - 251) * 256) - next - 108;
            }
        }
        // Reached for a truncated multi-byte form or for byte 255.
        return 0;
    }

    public double ReadReal()
    {
        // Skips the marker byte, so the number starts in the high nibble of the next byte.
        byte current = source[++fgse];
        StringBuilder stringBuilder = new StringBuilder();
        bool highNibble = true;
        bool done = false;
        while (!done)
        {
            // Example: bytes 0x1A 0x25 0xFF read as 1, ., 2, 5, end, which gives 1.25.
            byte nibble = (byte)(highNibble ? (current >> 4) : (current & 0xF));
            if (nibble <= 9)
            {
                stringBuilder.Append(nibble);
            }
            else
            {
                // Nibble 13 has no case and adds nothing to the text.
                switch (nibble)
                {
                    case 10:
                        stringBuilder.Append(CultureInfo.InvariantCulture.NumberFormat.NumberDecimalSeparator);
                        break;
                    case 11:
                        stringBuilder.Append('E');
                        break;
                    case 12:
                        stringBuilder.Append(ResourceStrings2.GetString(-923320028));
                        break;
                    case 14:
                        stringBuilder.Append('-');
                        break;
                    case 15:
                        done = true;
                        break;
                }
            }
            // On the end nibble, fgse stays on the byte that contains it, whether the nibble was
            // the high or the low half.
            if (done)
            {
                break;
            }
            highNibble = !highNibble;
            if (highNibble)
            {
                // A new byte is fetched only after both halves of the current one have been used.
                current = source[++fgse];
            }
        }
        // double.Parse throws FormatException if the collected nibbles do not form a valid number.
        return double.Parse(stringBuilder.ToString(), CultureInfo.InvariantCulture);
    }

    public string ReadOperatorName()
    {
        byte current = source[fgse];
        if (current > 31)
        {
            throw new DecodeException(ResourceStrings2.GetString(-923717750));
        }
        switch (current)
        {
            case 0:
                return ResourceStrings2.GetString(-923391652);
            case 1:
                return ResourceStrings2.GetString(-923451152);
            case 2:
                return ResourceStrings2.GetString(-923451197);
            case 3:
                return ResourceStrings2.GetString(-923451180);
            case 4:
                return ResourceStrings2.GetString(-923451229);
            case 5:
                return ResourceStrings2.GetString(-923451607);
            case 13:
                return ResourceStrings2.GetString(-923451590);
            case 14:
                return ResourceStrings2.GetString(-923451637);
            case 15:
                return ResourceStrings2.GetString(-923531299);
            case 16:
                return ResourceStrings2.GetString(-923356813);
            case 17:
                return ResourceStrings2.GetString(-923444980);
            case 18:
                return ResourceStrings2.GetString(-923444966);
            // Byte 12 is an escape: fgse moves onto the following byte, which selects from a
            // second table. With no following byte, or a second byte that is not listed, the
            // fallback name is returned.
            case 12:
                if (fgse + 1 < source.GetCurrentLength())
                {
                    fgse++;
                    switch (source[fgse])
                    {
                        case 0:
                            return ResourceStrings2.GetString(-923717823);
                        case 1:
                            return ResourceStrings2.GetString(-923451260);
                        case 2:
                            return ResourceStrings2.GetString(-923451210);
                        case 3:
                            return ResourceStrings2.GetString(-923451247);
                        case 4:
                            return ResourceStrings2.GetString(-923451287);
                        case 5:
                            return ResourceStrings2.GetString(-923444870);
                        case 6:
                            return ResourceStrings2.GetString(-923717807);
                        case 7:
                            return ResourceStrings2.GetString(-923451502);
                        case 8:
                            return ResourceStrings2.GetString(-923444918);
                        case 20:
                            return ResourceStrings2.GetString(-923717844);
                        case 21:
                            return ResourceStrings2.GetString(-923717832);
                        case 22:
                            return ResourceStrings2.GetString(-923717865);
                        case 23:
                            return ResourceStrings2.GetString(-923721500);
                        case 30:
                            return ResourceStrings2.GetString(-923721488);
                        case 31:
                            return ResourceStrings2.GetString(-923721530);
                        case 32:
                            return ResourceStrings2.GetString(-923721519);
                        case 33:
                            return ResourceStrings2.GetString(-923721557);
                        case 34:
                            return ResourceStrings2.GetString(-923721543);
                        case 35:
                            return ResourceStrings2.GetString(-923721590);
                        case 36:
                            return ResourceStrings2.GetString(-923721572);
                        case 37:
                            return ResourceStrings2.GetString(-923721618);
                        case 38:
                            return ResourceStrings2.GetString(-923451551);
                    }
                }
                break;
        }
        // Fallback for one-byte codes that have no case (6 to 11 and 19 to 31) and for unknown
        // escaped codes.
        return ResourceStrings2.GetString(-923717765);
    }

    public static byte[] EncodeInteger(int value)
    {
        // Always uses the five-byte form, even when a shorter one would fit; for example, 1000
        // becomes 29, 0, 0, 3, 232.
        byte[] bytes = new byte[5];
        bytes[0] = 29;
        bytes[1] = (byte)(value >> 24);
        bytes[2] = (byte)(value >> 16);
        bytes[3] = (byte)(value >> 8);
        bytes[4] = (byte)value;
        return bytes;
    }
}
