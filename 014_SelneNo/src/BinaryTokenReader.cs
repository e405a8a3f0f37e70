/// <summary>
/// Decodes numeric and operator tokens from a byte buffer, reading the byte at index cyot of cyos.
/// GetTokenKind classifies the byte under the cursor, and callers then use ReadInteger or ReadReal
/// for operands or ReadString for operators. Each reader moves cyot forward over any extra bytes it
/// consumes and leaves it on the last byte of the token. Truncated integers and unknown operators
/// are not treated as errors: they yield 0 or a default string.
/// </summary>
internal sealed class BinaryTokenReader : SequenceCursor {
    public BinaryTokenReader(ByteSegmentBuffer a) : base(a) {
    }

    /// <summary>
    /// Bytes 28, 29 and 32–254 start integers and 30 starts a real. Every other value (0–27, 31 and
    /// 255) counts as an operator.
    /// </summary>
    public ActionKind GetTokenKind() {
        var b = this.cyos[this.cyot];
        if ((b >= 28 && b <= 29) || (b >= 32 && b <= 254)) {
            return ActionKind.Integer;
        }
        if (b == 30) {
            return ActionKind.Real;
        }
        return ActionKind.Operator;
    }

    public int ReadInteger() {
        var b = this.cyos[this.cyot];
        // 28 is followed by a big-endian signed 16-bit value. For example, 28 FF 38 gives
        // (short)0xFF38 = -200.
        if (b == 28) {
            // Both payload bytes must lie before CurrentLength. If they don't, the cursor is left
            // alone and the method falls through to return 0.
            if (this.cyot + 2 < this.cyos.CurrentLength()) {
                var num = this.cyos[this.cyot += 1];
                var num2 = this.cyos[this.cyot += 1];
                return (short)(num << 8 | (int)((ushort)num2));
            }
        } else if (b == 29) {
            // 29 is followed by a big-endian 32-bit value. For example, 29 00 01 00 00 gives
            // 65536.
            if (this.cyot + 4 < this.cyos.CurrentLength()) {
                var num3 = this.cyos[this.cyot += 1];
                var num4 = this.cyos[this.cyot += 1];
                var num5 = this.cyos[this.cyot += 1];
                var num6 = this.cyos[this.cyot += 1];
                return (num3 << 24) + (num4 << 16) + (num5 << 8) +num6;
            }
        } else {
            // A single byte from 32 to 246 maps to -107..107. For example, 139 gives 0 and 32
            // gives -107.
            if (b <= 246) {
                return (int)b - 139;
            }
            // Bytes 247–250 plus one more byte give 108..1131. For example, 247 00 gives 108 and
            // 250 FF gives 3*256+255+108 = 1131.
            if (b <= 250) {
                if (this.cyot + 1 < this.cyos.CurrentLength()) {
                    var num7 = this.cyos[this.cyot += 1];
                    return ((int)b - 247) * 256 + num7 + 108;
                }
            } else if (b <= 254 && this.cyot + 1 < this.cyos.CurrentLength()) {
                var num8 = this.cyos[this.cyot += 1];
                return -(((int)b - 251) * 256) - num8 - 108;
            }
        }
        // A truncated multi-byte integer, or a byte that does not start an integer, ends here with
        // 0.
        return 0;
    }

    /// <summary>
    /// Expects the cursor on the byte that starts the real, and first steps past it. Each following
    /// byte holds two 4-bit codes, high nibble first. Digits are copied; 10 adds '.', 11 adds 'E',
    /// 12 adds a string-table piece, 14 adds '-', 15 ends the value and 13 adds nothing. For
    /// example, 1E 2A 5F decodes to "2.5".
    /// </summary>
    public double ReadReal() {
        var array = this.cyos[this.cyot += 1];
        var stringBuilder = new System.Text.StringBuilder();
        var flag = true;
        var flag2 = false;
        while (!flag2) {
            byte b;
            if (flag) {
                b = (byte)(array >> 4);
            } else {
                b = (byte)(array & 15);
            }
            if (b >= 0 && b <= 9) {
                stringBuilder.Append(b);
            } else {
                switch (b) {
                case 10:
                    stringBuilder.Append(System.Globalization.CultureInfo.InvariantCulture.NumberFormat.NumberDecimalSeparator);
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
                    flag2 = true;
                    break;
                }
            }
            if (flag2) {
                break;
            }
            // The next byte is fetched only after its low nibble has been used. The cursor
            // therefore ends on the byte that holds the terminating 15.
            flag = !flag;
            if (flag) {
                array = this.cyos[this.cyot += 1];
            }
        }
        // Parsing uses the invariant culture so that it agrees with the invariant decimal
        // separator appended above.
        return double.Parse(stringBuilder.ToString(), System.Globalization.CultureInfo.InvariantCulture);
    }

    public string ReadString() {
        var b = this.cyos[this.cyot];
        // Values above 31 are operands, not operators, and are rejected with ProcessingException7.
        if ((int)b > 31) {
            throw new ProcessingException7(StringTable.GetString(1523041148));
        }
        // Operators 6–11 and 19–21 map directly to fixed names. Any other code, including 0–5,
        // gets the shared default string.
        switch (b) {
        case 6:
            return StringTable.GetString(1523056118);
        case 7:
            return StringTable.GetString(1523056097);
        case 8:
            return StringTable.GetString(1523056080);
        case 9:
            return StringTable.GetString(1523056066);
        case 10:
            return StringTable.GetString(1523056059);
        case 11:
            return StringTable.GetString(1523056047);
        case 19:
            return StringTable.GetString(1523056019);
        case 20:
            return StringTable.GetString(1523056007);
        case 21:
            return StringTable.GetString(1523055731);
        // 12 is an escape: the cursor moves onto the next byte, which selects from a second name
        // set. If the escape is the last byte in the buffer, the default string is returned and
        // the cursor does not move.
        case 12:
            if (this.cyot + 1 < this.cyos.CurrentLength()) {
                this.cyot++;
                var num = (int)this.cyos[this.cyot];
                switch (num) {
                case 9:
                    return StringTable.GetString(1523055707);
                case 10:
                    return StringTable.GetString(1523055691);
                case 11:
                    return StringTable.GetString(1523055627);
                case 12:
                    return StringTable.GetString(1523055675);
                case 13:
                    return StringTable.GetString(1523055659);
                case 14:
                    return StringTable.GetString(1523055643);
                case 17:
                    return StringTable.GetString(1523055727);
                case 18:
                    return StringTable.GetString(1523055864);
                case 19:
                    return StringTable.GetString(1523055830);
                default:
                    return StringTable.GetString(1523041101);
                }
            } else {
                return StringTable.GetString(1523041101);
            }
        default:
            return StringTable.GetString(1523041101);
        }
    }
}
