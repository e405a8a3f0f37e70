/*
 * Reads numbers and operators from a charstring byte sequence at the cursor's position, where the
 * lead byte decides each token's kind and length. PeekTokenKind classifies the lead byte without
 * moving, and the caller then calls ReadNumber, ReadFixed or ReadOperatorName. Multi-byte reads
 * leave position on the last byte they consumed, and single-byte reads leave it unchanged, so the
 * caller steps past the token afterwards. The charStringType passed in only changes
 * PeekTokenKind's answer for lead byte 255.
 */
using ZenviNor;
internal sealed class CharStringReader2 : SequenceCursor
{
    /// <summary>
    /// Only compared with 2: type 2 reads lead byte 255 as fixed-point.
    /// </summary>
    private int charStringType;

    public CharStringReader2(SegmentedBuffer buffer, int charStringType) : base(buffer)
    {
        this.charStringType = charStringType;
    }

    /// <summary>
    /// Bytes 28 and 32–254 start integers; 255 starts a fixed value for type 2 and an integer
    /// otherwise; 0–27 and 29–31 are operators.
    /// </summary>
    public ValueKind2 PeekTokenKind()
    {
        byte current = source[position];
        if (current == 28 || (current >= 32 && current < byte.MaxValue))
        {
            return ValueKind2.Integer;
        }
        if (current == byte.MaxValue)
        {
            if (charStringType != 2)
            {
                return ValueKind2.Integer;
            }
            return ValueKind2.Fixed;
        }
        return ValueKind2.Operator;
    }

    /// <summary>
    /// Returns the lead byte without advancing.
    /// </summary>
    public int PeekByte()
    {
        return source[position];
    }

    /// <summary>
    /// Decodes the integer at the lead byte. If too few bytes remain, it returns 0 without moving.
    /// </summary>
    public int ReadNumber()
    {
        byte current = source[position];
        if (current == 28)
        {
            if (position + 2 < source.GetCurrentLength())
            {
                // Two big-endian bytes read as a signed short: 28 01 00 gives 256, and 28 FF FF
                // gives -1.
                return (short)((source[++position] << 8) | source[++position]);
            }
        }
        else
        {
            if (current <= 246)
            {
                // Bytes 32–246 stand for -107 to 107; for example, 139 gives 0.
                return current - 139;
            }
            if (current <= 250)
            {
                if (position + 1 < source.GetCurrentLength())
                {
                    // 247 00 gives 108, and 250 FF gives 3 × 256 + 255 + 108 = 1131.
                    int high = (current - 247) * 256;
                    int low = source[++position];
                    return high + low + 108;
                }
            }
            else if (current <= 254)
            {
                if (position + 1 < source.GetCurrentLength())
                {
                    // The negative mirror: 251 00 gives -108, and 254 FF gives -1131.
                    int high = -((current - 251) * 256);
                    int low = source[++position];
                    return high - low - 108;
                }
            }
            else if (current == byte.MaxValue && position + 4 < source.GetCurrentLength())
            {
                byte b1 = source[++position];
                int b2 = source[++position];
                int b3 = source[++position];
                int b4 = source[++position];
                // The four following bytes form a big-endian 32-bit integer.
                return ((int)b1 << 24) | (b2 << 16) | (b3 << 8) | b4;
            }
        }
        return 0;
    }

    public double ReadFixed()
    {
        if (source[position] == byte.MaxValue && position + 4 < source.GetCurrentLength())
        {
            byte b1 = source[++position];
            byte b2 = source[++position];
            byte b3 = source[++position];
            byte b4 = source[++position];
            // A signed 16-bit integer part plus a 16-bit fraction over 65536: FF 00 01 80 00 gives
            // 1.5.
            return ((short)((b1 << 8) | b2)) + ((b3 << 8) | b4) / 65536.0;
        }
        return 0.0;
    }

    /// <summary>
    /// Maps an operator byte to its name, and throws DecodeException for any byte above 31.
    /// Unlisted codes return one fallback name.
    /// </summary>
    public string ReadOperatorName()
    {
        byte current = source[position];
        if (current > 31)
        {
            throw new DecodeException(ResourceStrings2.GetString(-923717750));
        }
        switch (current)
        {
        case 1:
            return ResourceStrings2.GetString(-923718257);
        case 3:
            return ResourceStrings2.GetString(-923718253);
        case 4:
            return ResourceStrings2.GetString(-923718297);
        case 5:
            return ResourceStrings2.GetString(-923437625);
        case 6:
            return ResourceStrings2.GetString(-923718295);
        case 7:
            return ResourceStrings2.GetString(-923718277);
        case 8:
            return ResourceStrings2.GetString(-923718323);
        case 10:
            return ResourceStrings2.GetString(-923718307);
        case 11:
            return ResourceStrings2.GetString(-923718354);
        case 14:
            return ResourceStrings2.GetString(-923718351);
        case 18:
            return ResourceStrings2.GetString(-923718397);
        case 19:
            return ResourceStrings2.GetString(-923718379);
        case 20:
            return ResourceStrings2.GetString(-923717914);
        case 21:
            return ResourceStrings2.GetString(-923437639);
        case 22:
            return ResourceStrings2.GetString(-923717897);
        case 23:
            return ResourceStrings2.GetString(-923717895);
        case 24:
            return ResourceStrings2.GetString(-923717941);
        case 25:
            return ResourceStrings2.GetString(-923717926);
        case 26:
            return ResourceStrings2.GetString(-923717975);
        case 27:
            return ResourceStrings2.GetString(-923717959);
        case 29:
            return ResourceStrings2.GetString(-923718007);
        case 30:
            return ResourceStrings2.GetString(-923717991);
        case 31:
            return ResourceStrings2.GetString(-923718039);
        case 12:
            // Escape byte 12 needs a following byte and moves onto it. A missing or unlisted
            // second byte yields the same fallback name.
            if (position + 1 < source.GetCurrentLength())
            {
                position++;
                switch (source[position])
                {
                case 3:
                    return ResourceStrings2.GetString(-923442029);
                case 4:
                    return ResourceStrings2.GetString(-923437913);
                case 5:
                    return ResourceStrings2.GetString(-923438287);
                case 9:
                    return ResourceStrings2.GetString(-923718023);
                case 10:
                    return ResourceStrings2.GetString(-923442417);
                case 11:
                    return ResourceStrings2.GetString(-923431702);
                case 12:
                    return ResourceStrings2.GetString(-923436219);
                case 14:
                    return ResourceStrings2.GetString(-923438219);
                case 15:
                    return ResourceStrings2.GetString(-923436261);
                case 18:
                    return ResourceStrings2.GetString(-923718065);
                case 20:
                    return ResourceStrings2.GetString(-923437974);
                case 21:
                    return ResourceStrings2.GetString(-923435335);
                case 22:
                    return ResourceStrings2.GetString(-923435224);
                case 23:
                    return ResourceStrings2.GetString(-923718060);
                case 24:
                    return ResourceStrings2.GetString(-923438225);
                case 26:
                    return ResourceStrings2.GetString(-923718105);
                case 27:
                    return ResourceStrings2.GetString(-923436225);
                case 28:
                    return ResourceStrings2.GetString(-923435865);
                case 29:
                    return ResourceStrings2.GetString(-923332547);
                case 30:
                    return ResourceStrings2.GetString(-923437511);
                case 34:
                    return ResourceStrings2.GetString(-923718100);
                case 35:
                    return ResourceStrings2.GetString(-923718096);
                case 36:
                    return ResourceStrings2.GetString(-923718139);
                case 37:
                    return ResourceStrings2.GetString(-923718136);
                default:
                    return ResourceStrings2.GetString(-923717765);
                }
            }
            return ResourceStrings2.GetString(-923717765);
        default:
            return ResourceStrings2.GetString(-923717765);
        }
    }
}
