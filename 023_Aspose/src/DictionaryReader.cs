/*
 * Decodes one operand or operator at a time from a byte window, using the Compact Font Format DICT
 * operand encoding. The window is azz and the cursor is baa, which points at the lead byte. A
 * caller first uses PeekOperandKind to see what the lead byte is, then calls ReadInteger, ReadReal
 * or ReadStandardString. Each of those leaves baa on the last byte it consumed, so the caller
 * moves past it. EncodeInteger produces the five-byte integer form that ReadInteger can decode.
 */
using System.Globalization;
using System.Text;

internal sealed class DictionaryReader : ReaderBase
{
    public DictionaryReader(ByteWindowStack data) : base(data)
    {
    }

    public ItemKind PeekOperandKind()
    {
        // Only looks at the byte under the cursor and never advances. Bytes 0–27, 31 and 255 are
        // classed as operators.
        byte b = azz[baa];
        if (b >= 28 && b <= 29 || b >= 32 && b <= 254)
        {
            return ItemKind.Integer;
        }

        if (b == 30)
        {
            return ItemKind.Real;
        }

        return ItemKind.Operator;
    }

    /// <summary>
    /// Reads the form chosen by the lead byte. The single-byte form leaves baa unchanged, while the
    /// multi-byte forms pre-increment baa onto each following byte. If the window ends before the
    /// bytes the form needs, it returns 0 and leaves the cursor in place.
    /// </summary>
    public int ReadInteger()
    {
        byte b = azz[baa];
        if (b == 28)
        {
            if (baa + 2 < azz.CurrentLength())
            {
                // Two big-endian bytes are cast through short so that the sign is kept. For
                // example, FF 38 gives -200.
                return (short)((azz[++baa] << 8) | azz[++baa]);
            }
        }
        else if (b == 29)
        {
            if (baa + 4 < azz.CurrentLength())
            {
                return (azz[++baa] << 24) | (azz[++baa] << 16) | (azz[++baa] << 8) | azz[++baa];
            }
        }
        else
        {
            if (b <= 246)
            {
                // Bytes 32–246 stand for themselves offset by 139, covering -107 to 107. For
                // example, 139 gives 0.
                return b - 139;
            }

            if (b <= 250)
            {
                if (baa + 1 < azz.CurrentLength())
                {
                    var num = azz[++baa];
                    // Lead bytes 247–250 cover 108 to 1131. For example, 247 followed by 00 gives
                    // 108, and 250 followed by FF gives 1131.
                    return (b - 247) * 256 + num + 108;
                }
            }
            else if (b <= 254 && baa + 1 < azz.CurrentLength())
            {
                var num2 = azz[++baa];
                // Mirrors the positive case: 251 followed by 00 gives -108, and 254 followed by FF
                // gives -1131.
                return -((b - 251) * 256) - num2 - 108;
            }
        }

        return 0;
    }

    /// <summary>
    /// The first pre-increment skips the lead byte 30. Nibbles are then read high before low, and
    /// each one is turned into a character until nibble 15. For example, the bytes 1E E2 A2 5F
    /// produce "-2.25". baa stops on the byte that holds the terminator. Nibble 13 adds nothing.
    /// </summary>
    public double ReadReal()
    {
        byte b = azz[++baa];
        var stringBuilder = new StringBuilder();
        var flag = true;
        var flag2 = false;
        while (!flag2)
        {
            byte b2;
            if (flag)
            {
                b2 = (byte)(b >> 4);
            }
            else
            {
                b2 = (byte)(b & 0xF);
            }

            if (b2 >= 0 && b2 <= 9)
            {
                stringBuilder.Append(b2);
            }
            else
            {
                switch (b2)
                {
                    case 10:
                        stringBuilder.Append(CultureInfo.InvariantCulture.NumberFormat.NumberDecimalSeparator);
                        break;
                    case 11:
                        stringBuilder.Append('E');
                        break;
                    case 12:
                        stringBuilder.Append(ResourceStrings.GetString(-1405744478));
                        break;
                    case 14:
                        stringBuilder.Append('-');
                        break;
                    case 15:
                        flag2 = true;
                        break;
                }
            }

            if (!flag2)
            {
                // A new byte is fetched only after both of its nibbles have been used, that is,
                // when the flag flips back to the high nibble.
                flag = !flag;
                if (flag)
                {
                    b = azz[++baa];
                }
            }
        }

        // If the terminator comes first, the string is empty, and double.Parse throws
        // FormatException.
        return double.Parse(stringBuilder.ToString(), CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Maps an operator byte to its name. Only the two-byte escape 12 advances baa, onto its second
    /// byte. Codes without a case return a shared fallback name.
    /// </summary>
    public string ReadStandardString()
    {
        var op = azz[baa];
        // Operator bytes stop at 31, so a larger byte here means the data is malformed rather than
        // an unknown name.
        if (op > 31)
        {
            throw new ImageDataException(ResourceStrings.GetString(-1405632702));
        }

        switch (op)
        {
            case 0:
                return ResourceStrings.GetString(-1405731781);
            case 1:
                return ResourceStrings.GetString(-1405634399);
            case 2:
                return ResourceStrings.GetString(-1405634361);
            case 3:
                return ResourceStrings.GetString(-1405634516);
            case 4:
                return ResourceStrings.GetString(-1405634382);
            case 5:
                return ResourceStrings.GetString(-1405634346);
            case 13:
                return ResourceStrings.GetString(-1405634328);
            case 14:
                return ResourceStrings.GetString(-1405634469);
            case 15:
                return ResourceStrings.GetString(-1405743348);
            case 16:
                return ResourceStrings.GetString(-1405634309);
            case 17:
                return ResourceStrings.GetString(-1405634450);
            case 18:
                return ResourceStrings.GetString(-1405632645);
            case 12:
                // If the escape is the last byte in the window, the fallback name is returned and
                // baa stays where it is.
                if (baa + 1 < azz.CurrentLength())
                {
                    ++baa;
                    var num = azz[baa];
                    switch (num)
                    {
                        case 0:
                            return ResourceStrings.GetString(-1405634122);
                        case 1:
                            return ResourceStrings.GetString(-1405744993);
                        case 2:
                            return ResourceStrings.GetString(-1405634436);
                        case 3:
                            return ResourceStrings.GetString(-1405634075);
                        case 4:
                            return ResourceStrings.GetString(-1405634051);
                        case 5:
                            return ResourceStrings.GetString(-1405634106);
                        case 6:
                            return ResourceStrings.GetString(-1405634286);
                        case 7:
                            return ResourceStrings.GetString(-1405634499);
                        case 8:
                            return ResourceStrings.GetString(-1405634166);
                        case 20:
                            return ResourceStrings.GetString(-1405634248);
                        case 21:
                            return ResourceStrings.GetString(-1405634486);
                        case 22:
                            return ResourceStrings.GetString(-1405634090);
                        case 23:
                            return ResourceStrings.GetString(-1405634220);
                        case 30:
                            return ResourceStrings.GetString(-1405634208);
                        case 31:
                            return ResourceStrings.GetString(-1405634257);
                        case 32:
                            return ResourceStrings.GetString(-1405634186);
                        case 33:
                            return ResourceStrings.GetString(-1405634152);
                        case 34:
                            return ResourceStrings.GetString(-1405634550);
                        case 35:
                            return ResourceStrings.GetString(-1405634419);
                        case 36:
                            return ResourceStrings.GetString(-1405634401);
                        case 37:
                            return ResourceStrings.GetString(-1405634531);
                        case 38:
                            return ResourceStrings.GetString(-1405634343);
                        default:
                            return ResourceStrings.GetString(-1405632651);
                    }
                }

                return ResourceStrings.GetString(-1405632651);
            default:
                return ResourceStrings.GetString(-1405632651);
        }
    }

    /// <summary>
    /// Always uses the five-byte 29 form, which ReadInteger's 29 branch reverses. For example, 300
    /// becomes 1D 00 00 01 2C.
    /// </summary>
    public static byte[] EncodeInteger(int value)
    {
        return
        [
            29,
            (byte)(value >> 24),
            (byte)(value >> 16),
            (byte)(value >> 8),
            (byte)value
        ];
    }
}
