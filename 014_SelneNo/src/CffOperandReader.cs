/// <summary>
/// Decodes CFF operands and operators from a byte buffer, at the position held in the inherited
/// cyot field of the cyos buffer. PeekKind classifies the byte at the cursor without moving it.
/// ReadInt and ReadFixed decode a number that starts there, and ReadOperatorName turns an operator
/// byte into its name. Every read leaves cyot on the last byte it used, so a multi-byte token
/// advances the cursor only to its final byte, never past it. The charStringType value given at
/// construction decides how a 255 prefix is classified.
/// </summary>
internal sealed class CffOperandReader : SequenceCursor
{
    /// <summary>
    /// When this is 2, a 255 prefix is reported as btString. For any other value it is reported as
    /// btKeyword, the same kind as the other number-start bytes.
    /// </summary>
    int charStringType;

    public CffOperandReader(ByteSegmentBuffer buffer, int charStringType) : base(buffer)
    {
        this.charStringType = charStringType;
    }

    public ActionKind PeekKind()
    {
        byte value = cyos[cyot];
        // Byte 28 and bytes 32–254 begin encoded numbers; bytes 0–27 and 29–31 fall through to
        // btUnknown.
        if (value == 28 || (value >= 32 && value < 255))
        {
            return ActionKind.btKeyword;
        }

        if (value == 255)
        {
            if (charStringType == 2)
            {
                return ActionKind.btString;
            }

            return ActionKind.btKeyword;
        }

        return ActionKind.btUnknown;
    }

    public int PeekByte()
    {
        return cyos[cyot];
    }

    /// <summary>
    /// Decodes the standard CFF integer forms and returns 0 if the bytes the prefix needs are not
    /// all in the buffer. In that case the cursor does not move, so a truncated number can't be
    /// told apart from a real zero.
    /// </summary>
    public int ReadInt()
    {
        byte value = cyos[cyot];

        if (value == 28)
        {
            // Two bytes must follow the prefix. The cast to short makes the value signed, so 28,
            // 0xFF, 0xFF gives -1.
            if (cyot + 2 < cyos.CurrentLength())
            {
                // C# evaluates the left operand first, so the first ++cyot fetches the high byte
                // and the second fetches the low byte.
                return (short)((cyos[++cyot] << 8) | cyos[++cyot]);
            }
        }
        else if (value <= 246)
        {
            // Single-byte form: 139 gives 0, 32 gives -107 and 246 gives 107.
            return value - 139;
        }
        else if (value <= 250)
        {
            if (cyot + 1 < cyos.CurrentLength())
            {
                // Positive two-byte form: 247, 0 gives 108 and 250, 255 gives 3*256+255+108 =
                // 1131.
                return ((value - 247) * 256) + cyos[++cyot] + 108;
            }
        }
        else if (value <= 254)
        {
            if (cyot + 1 < cyos.CurrentLength())
            {
                // Negative mirror of the form above: 251, 0 gives -108 and 254, 255 gives -1131.
                return (-(value - 251) * 256) - cyos[++cyot] - 108;
            }
        }
        else if (value == 255)
        {
            if (cyot + 4 < cyos.CurrentLength())
            {
                // Four big-endian bytes form an int. A high byte of 0x80 or more shifts into the
                // sign bit, so the result is negative.
                return (cyos[++cyot] << 24) | (cyos[++cyot] << 16) |
                       (cyos[++cyot] << 8) | cyos[++cyot];
            }
        }

        return 0;
    }

    /// <summary>
    /// Reads a 255-prefixed 16.16 fixed-point number, whatever charStringType is. Bytes 255, 0x00,
    /// 0x01, 0x80, 0x00 give 1 + 32768/65536 = 1.5. Bytes 255, 0xFF, 0xFF, 0x80, 0x00 give -1 + 0.5
    /// = -0.5. Any other prefix, or fewer than four following bytes, returns 0.0 and leaves the
    /// cursor where it was.
    /// </summary>
    public double ReadFixed()
    {
        byte value = cyos[cyot];
        if (value == 255 && cyot + 4 < cyos.CurrentLength())
        {
            // The integer half is cast to short so it keeps its sign; the fraction half stays
            // unsigned.
            var integerPart = (short)((cyos[++cyot] << 8) | cyos[++cyot]);
            var fractionPart = (cyos[++cyot] << 8) | cyos[++cyot];

            return integerPart + (((double)fractionPart) / 65536);
        }

        return 0.0d;
    }

    /// <summary>
    /// Bytes 0–31 are operators, and each listed code maps to its own name string. Unlisted codes
    /// get one shared fallback string. Any byte above 31 begins an operand, so it throws instead of
    /// returning a name.
    /// </summary>
    public string ReadOperatorName()
    {
        byte value = cyos[cyot];
        if (value <= 31)
        {
            switch (value)
            {
                case 1:
                    return StringTable.GetString(1523041836);
                case 3:
                    return StringTable.GetString(1523041796);
                case 4:
                    return StringTable.GetString(1523042044);
                case 5:
                    return StringTable.GetString(1523041990);
                case 6:
                    return StringTable.GetString(1523041978);
                case 7:
                    return StringTable.GetString(1523042018);
                case 8:
                    return StringTable.GetString(1523040626);
                case 10:
                    return StringTable.GetString(1523040530);
                case 11:
                    return StringTable.GetString(1523040737);
                case 14:
                    return StringTable.GetString(1523041932);
                case 18:
                    return StringTable.GetString(1523041960);
                case 19:
                    return StringTable.GetString(1523040515);
                case 20:
                    return StringTable.GetString(1523040752);
                case 21:
                    return StringTable.GetString(1523041972);
                case 22:
                    return StringTable.GetString(1523041950);
                case 23:
                    return StringTable.GetString(1523042000);
                case 24:
                    return StringTable.GetString(1523040701);
                case 25:
                    return StringTable.GetString(1523040684);
                case 26:
                    return StringTable.GetString(1523040610);
                case 27:
                    return StringTable.GetString(1523040578);
                case 29:
                    return StringTable.GetString(1523040546);
                case 30:
                    return StringTable.GetString(1523040594);
                case 31:
                    return StringTable.GetString(1523040562);
                // Code 12 is the escape prefix: the real operator is the next byte. The cursor
                // moves onto that byte even when its code is unlisted and the fallback name is
                // returned.
                case 12:
                    if (cyot + 1 < cyos.CurrentLength())
                    {
                        ++cyot;
                        int subOperator = cyos[cyot];
                        switch (subOperator)
                        {
                            case 3:
                                return StringTable.GetString(1523040671);
                            case 4:
                                return StringTable.GetString(1523040315);
                            case 5:
                                return StringTable.GetString(1523040651);
                            case 9:
                                return StringTable.GetString(1523040361);
                            case 10:
                                return StringTable.GetString(1523040641);
                            case 11:
                                return StringTable.GetString(1522927469);
                            case 12:
                                return StringTable.GetString(1523040339);
                            case 14:
                                return StringTable.GetString(1523040325);
                            case 15:
                                return StringTable.GetString(1523040290);
                            case 18:
                                return StringTable.GetString(1523040277);
                            case 20:
                                return StringTable.GetString(1523040381);
                            case 21:
                                return StringTable.GetString(1523040359);
                            case 22:
                                return StringTable.GetString(1523040724);
                            case 23:
                                return StringTable.GetString(1523040731);
                            case 24:
                                return StringTable.GetString(1523040335);
                            case 26:
                                return StringTable.GetString(1523040286);
                            case 27:
                                return StringTable.GetString(1523040305);
                            case 28:
                                return StringTable.GetString(1523040259);
                            case 29:
                                return StringTable.GetString(1522927926);
                            case 30:
                                return StringTable.GetString(1523040500);
                            case 34:
                                return StringTable.GetString(1523041808);
                            case 35:
                                return StringTable.GetString(1523040505);
                            case 36:
                                return StringTable.GetString(1523040718);
                            case 37:
                                return StringTable.GetString(1523041800);
                            default:
                                return StringTable.GetString(1523041101);
                        }
                    }

                    // If the escape byte is the last byte in the buffer, the cursor stays on it
                    // and the fallback name is returned.
                    return StringTable.GetString(1523041101);
                default:
                    return StringTable.GetString(1523041101);
            }
        }

        // Reached only for bytes 32–255.
        throw new ProcessingException7(StringTable.GetString(1523041148));
    }
}
