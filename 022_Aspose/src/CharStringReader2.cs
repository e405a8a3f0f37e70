/// <summary>
/// Splits a font charstring byte buffer held in the base reader into tokens. GetTokenKind
/// classifies the byte at the current position, and ReadNumber, ReadFixed or ReadOperatorName then
/// decodes the token that starts there. Each reader works on aiyf at index aiyg and moves aiyg only
/// over the extra bytes a token uses, so aiyg ends on the token's last byte. The charstring type
/// given to the constructor matters only for byte 255. Operands cut short by the end of the buffer
/// decode as 0, unknown operator codes get a shared fallback name, and bytes above 31 given to
/// ReadOperatorName throw.
/// </summary>
internal sealed class CharStringReader2 : ByteReaderBase
{
    #region Fields

    /// <summary>
    /// Used only by GetTokenKind, where the value 2 makes byte 255 a fixed-point token instead of
    /// an integer.
    /// </summary>
    private int _charStringType;

    #endregion

    #region Constructors

    public CharStringReader2(ByteBuffer data, int charStringType)
        : base(data)
    {
        this._charStringType = charStringType;
    }

    #endregion

    #region Methods

    /// <summary>
    /// Classifies the current byte without moving aiyg. 28 and 32 to 254 start numbers, 255 depends
    /// on the charstring type, and the other values (0 to 27 and 29 to 31) are operators.
    /// </summary>
    public ReadMode GetTokenKind()
    {
        var current = this.aiyf[this.aiyg];
        if (current == 28 || (current >= 32 && current < 255))
        {
            return ReadMode.Number;
        }

        if (current == 255)
        {
            // With type 2 a 255 prefix goes to ReadFixed. Any other type reads it in ReadNumber as
            // a 32-bit integer.
            if (this._charStringType == 2)
            {
                return ReadMode.Fixed;
            }

            return ReadMode.Number;
        }

        return ReadMode.Operator;
    }

    public int PeekByte()
    {
        return this.aiyf[this.aiyg];
    }

    /// <summary>
    /// Decodes the integer whose first byte is at aiyg and moves aiyg over any trailing bytes,
    /// leaving it on the last one read. A result of 0 can mean the encoded value 139 or an operand
    /// cut off by the end of the buffer.
    /// </summary>
    public int ReadNumber()
    {
        var first = this.aiyf[this.aiyg];
        // 28 introduces a big-endian signed 16-bit value. Bytes 0xFF 0xFE give (short)0xFFFE = -2.
        if (first == 28)
        {
            // Both following bytes must lie below aiyf.apuw(). If not, control falls through to
            // return 0 with aiyg unchanged.
            if (this.aiyg + 2 < this.aiyf.apuw())
            {
                int high = this.aiyf[++this.aiyg];
                int low = this.aiyf[++this.aiyg];
                return (short)((high << 8) | low);
            }
        }
        else if (first <= 246)
        {
            // Single bytes return first - 139, so 32 gives -107, 139 gives 0 and 246 gives 107.
            return first - 139;
        }
        else if (first <= 250)
        {
            if (this.aiyg + 1 < this.aiyf.apuw())
            {
                int next = this.aiyf[++this.aiyg];
                // Bytes 247 to 250 plus one more byte cover 108 to 1131. For example 247,0 gives
                // 108, and 250,255 gives 3*256 + 255 + 108 = 1131.
                return ((first - 247) * 256) + next + 108;
            }
        }
        else if (first <= 254)
        {
            if (this.aiyg + 1 < this.aiyf.apuw())
            {
                int next = this.aiyf[++this.aiyg];
                // Bytes 251 to 254 mirror that range in the negatives: 251,0 gives -108 and
                // 254,255 gives -1131.
                return -((first - 251) * 256) - next - 108;
            }
        }
        else if (first == 255 && this.aiyg + 4 < this.aiyf.apuw())
        {
            int byte1 = this.aiyf[++this.aiyg];
            int byte2 = this.aiyf[++this.aiyg];
            int byte3 = this.aiyf[++this.aiyg];
            int byte4 = this.aiyf[++this.aiyg];
            // Four big-endian bytes form a signed 32-bit integer. Shifting byte1 by 24 lands its
            // top bit on the sign bit directly.
            return (byte1 << 24) | (byte2 << 16) | (byte3 << 8) | byte4;
        }

        // Reached only when the buffer ends before a multi-byte operand's trailing bytes.
        return 0;
    }

    /// <summary>
    /// Decodes a 255-prefixed 16.16 fixed-point value: a signed 16-bit integer part plus an
    /// unsigned 16-bit fraction divided by 65536. Bytes 00 01 80 00 give 1 + 32768/65536 = 1.5, and
    /// FF FF 80 00 give -1 + 0.5 = -0.5. Returns 0 without moving aiyg when the byte is not 255 or
    /// fewer than four bytes follow.
    /// </summary>
    public double ReadFixed()
    {
        var first = this.aiyf[this.aiyg];
        if (first == 255 && this.aiyg + 4 < this.aiyf.apuw())
        {
            int byte1 = this.aiyf[++this.aiyg];
            int byte2 = this.aiyf[++this.aiyg];
            int byte3 = this.aiyf[++this.aiyg];
            int byte4 = this.aiyf[++this.aiyg];
            var integerPart = (short)((byte1 << 8) | byte2);
            var fraction = (byte3 << 8) | byte4;
            return integerPart + (fraction / 65536d);
        }

        return 0d;
    }

    /// <summary>
    /// Maps the operator byte at aiyg to a name from StringTable. Codes without a case (0, 2, 9,
    /// 13, 15 to 17 and 28) return the shared fallback name instead of throwing.
    /// </summary>
    public string ReadOperatorName()
    {
        var current = this.aiyf[this.aiyg];
        // Bytes above 31 are operands, so asking for an operator name there is treated as a font
        // data error.
        if (current > 31)
        {
            throw new FontDataException(StringTable.DecodeString(2109482007));
        }

        switch (current)
        {
            case 1:
                return StringTable.DecodeString(2109482743);
            case 3:
                return StringTable.DecodeString(2109482723);
            case 4:
                return StringTable.DecodeString(2109482735);
            case 5:
                return StringTable.DecodeString(2109482521);
            case 6:
                return StringTable.DecodeString(2109482507);
            case 7:
                return StringTable.DecodeString(2109482549);
            case 8:
                return StringTable.DecodeString(2109482535);
            case 10:
                return StringTable.DecodeString(2109482583);
            case 11:
                return StringTable.DecodeString(2109482566);
            case 14:
                return StringTable.DecodeString(2109482611);
            case 18:
                return StringTable.DecodeString(2109482621);
            case 19:
                return StringTable.DecodeString(2109482607);
            case 20:
                return StringTable.DecodeString(2109482398);
            case 21:
                return StringTable.DecodeString(2109482377);
            case 22:
                return StringTable.DecodeString(2109482427);
            case 23:
                return StringTable.DecodeString(2109482405);
            case 24:
                return StringTable.DecodeString(2109482455);
            case 25:
                return StringTable.DecodeString(2109482436);
            case 26:
                return StringTable.DecodeString(2109482485);
            case 27:
                return StringTable.DecodeString(2109482469);
            case 29:
                return StringTable.DecodeString(2109482261);
            case 30:
                return StringTable.DecodeString(2109482245);
            case 31:
                return StringTable.DecodeString(2109482293);
            // Byte 12 is an escape: the byte after it selects from a second set of names. If no
            // second byte lies below aiyf.apuw(), aiyg stays on the 12 and the fallback name is
            // returned.
            case 12:
                if (this.aiyg + 1 < this.aiyf.apuw())
                {
                    // aiyg moves onto the escaped byte before the lookup, so both bytes are
                    // consumed even when the second one has no name.
                    this.aiyg++;
                    int escaped = this.aiyf[this.aiyg];
                    switch (escaped)
                    {
                        case 3:
                            return StringTable.DecodeString(2109504998);
                        case 4:
                            return StringTable.DecodeString(2109504843);
                        case 5:
                            return StringTable.DecodeString(2109504861);
                        case 9:
                            return StringTable.DecodeString(2109505025);
                        case 10:
                            return StringTable.DecodeString(2109505039);
                        case 11:
                            return StringTable.DecodeString(2109504969);
                        case 12:
                            return StringTable.DecodeString(2109505100);
                        case 14:
                            return StringTable.DecodeString(2109504930);
                        case 15:
                            return StringTable.DecodeString(2109504799);
                        case 18:
                            return StringTable.DecodeString(2109482277);
                        case 20:
                            return StringTable.DecodeString(2109482320);
                        case 21:
                            return StringTable.DecodeString(2109482334);
                        case 22:
                            return StringTable.DecodeString(2109504658);
                        case 23:
                            return StringTable.DecodeString(2109482308);
                        case 24:
                            return StringTable.DecodeString(2109504948);
                        case 26:
                            return StringTable.DecodeString(2109504962);
                        case 27:
                            return StringTable.DecodeString(2109504650);
                        case 28:
                            return StringTable.DecodeString(2109504688);
                        case 29:
                            return StringTable.DecodeString(2109504703);
                        case 30:
                            return StringTable.DecodeString(2109504721);
                        case 34:
                            return StringTable.DecodeString(2109482353);
                        case 35:
                            return StringTable.DecodeString(2109482365);
                        case 36:
                            return StringTable.DecodeString(2109482344);
                        case 37:
                            return StringTable.DecodeString(2109482133);
                        default:
                            return StringTable.DecodeString(2109482022);
                    }
                }

                return StringTable.DecodeString(2109482022);
            default:
                return StringTable.DecodeString(2109482022);
        }
    }

    #endregion
}
