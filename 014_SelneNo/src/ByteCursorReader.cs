/// <summary>
/// This class contains methods to read the operands and operators of a type2 charstring
/// </summary>
internal sealed class ByteCursorReader : SequenceReader2
{
    /// <summary>
    /// ReadKind uses this to classify a 255 lead byte: a value of exactly 2 reports FixedNumber,
    /// and any other value reports Number.
    /// </summary>
    private int defaultSize;

    /// <summary>
    /// Initializes a new instance of the <see cref="ByteCursorReader"/> class.
    /// </summary>
    public ByteCursorReader(ByteSegmentCursor cffData, int defsize)
        : base(cffData)
    {
        this.defaultSize = defsize;
    }

    /// <summary>
    /// Gets the type of the current value being read
    /// </summary>
    public MessageType ReadKind()
    {
        // ReadKind only reads and never advances position, so it can be called before ReadInt or
        // ReadReal on the same lead byte.
        var b0 = this.source[this.position];
        // Lead bytes 28 and 32 through 254 start integer operands. Every byte below 32 other than
        // 28 falls through to Undefined, which is the range ReadOperatorName handles.
        if (b0 == 28 || (b0 >= 32 && b0 < 255))
        {
            return MessageType.Number;
        }

        if (b0 == 255)
        {
            // Under FixedNumber, ReadReal decodes the byte as 16.16. Under Number, ReadInt reads
            // the same byte as a plain 32-bit integer.
            if (this.defaultSize == 2)
            {
                return MessageType.FixedNumber;
            }

            return MessageType.Number;
        }

        return MessageType.Undefined;
    }

    /// <summary>
    /// Gets the current command binary value
    /// </summary>
    public int PeekByte() => this.source[this.position];

    /// <summary>
    /// Gets the integer number at the current position
    /// </summary>
    public int ReadInt()
    {
        // Each branch moves position with pre-increment, so after a successful read it sits on the
        // last byte of the operand, not past it, and the caller must step one more byte.
        // Left-to-right operand evaluation makes the first ++ fetch the high byte.
        var b0 = this.source[this.position];
        if (b0 == 28)
        {
            // Two more bytes must exist after the lead byte, or control drops to return 0 with
            // position unchanged. The short cast sign-extends, so 0xFF 0xFF gives -1 and 0x01 0x00
            // gives 256.
            if (this.position + 2 < this.source.CurrentLength())
            {
                return (short)((this.source[++this.position] << 8) | this.source[++this.position]);
            }
        }
        else if (b0 <= 246)
        {
            // Single-byte form: 139 gives 0, 32 gives -107 and 246 gives 107. Lead bytes below 32
            // other than 28 also land here and return b0 - 139.
            return b0 - 139;
        }
        else if (b0 <= 250)
        {
            if (this.position + 1 < this.source.CurrentLength())
            {
                // Positive two-byte form covering 108 to 1131. Lead 247 with 0 gives 0*256+0+108 =
                // 108, and lead 250 with 255 gives 3*256+255+108 = 1131.
                return ((b0 - 247) * 256) + this.source[++this.position] + 108;
            }
        }
        else if (b0 <= 254)
        {
            if (this.position + 1 < this.source.CurrentLength())
            {
                // Mirror of the positive form: lead 251 with 0 gives -108, and lead 254 with 255
                // gives -(3*256)-255-108 = -1131.
                return (-((b0 - 251) * 256)) - this.source[++this.position] - 108;
            }
        }
        else if (b0 == 255)
        {
            if (this.position + 4 < this.source.CurrentLength())
            {
                // The four following bytes are joined in big-endian order, so 0x00 0x01 0x00 0x00
                // gives 65536.
                return (this.source[++this.position] << 24) | (this.source[++this.position] << 16)
                    | (this.source[++this.position] << 8) | this.source[++this.position];
            }
        }

        // Reached only when a bounds check fails, and position has not moved.
        return 0;
    }

    /// <summary>
    /// Gets the fixed number at the current position
    /// </summary>
    public double ReadReal()
    {
        var b0 = this.source[this.position];
        // Any lead byte other than 255, or a buffer with fewer than four bytes after it, returns 0
        // without moving position.
        if (b0 == 255)
        {
            if (this.position + 4 < this.source.CurrentLength())
            {
                // The first two bytes give a signed integer part and the next two an unsigned
                // fraction. For example, 0x00 0x01 0x80 0x00 gives 1 + 32768/65536 = 1.5, and 0xFF
                // 0xFF 0x80 0x00 gives -1 + 0.5 = -0.5.
                var i = (short)((this.source[++this.position] << 8) | this.source[++this.position]);
                var f = (this.source[++this.position] << 8) | this.source[++this.position];
                return i + f / 65536d;
            }
        }

        return 0;
    }

    /// <summary>
    /// Returns string representation of current command
    /// </summary>
    public string ReadOperatorName()
    {
        // Names the operator at position without advancing it, except that the escape form below
        // leaves position on its second byte.
        var command = this.source[this.position];

        // Bytes above 31 begin operands, so they raise ProcessingException instead of returning a
        // name.
        if (command > 31)
        {
            throw new ProcessingException(StringDecoder.DecodeString(312646771));
        }

        // Codes 0, 2, 9, 13, 15, 16, 17 and 28 have no case and get the default name, the same one
        // used for unknown escape codes.
        switch (command)
        {
            case 1:
                return StringDecoder.DecodeString(312646339);
            case 3:
                return StringDecoder.DecodeString(312646379);
            case 4:
                return StringDecoder.DecodeString(312646387);
            case 5:
                return StringDecoder.DecodeString(312646313);
            case 6:
                return StringDecoder.DecodeString(312646221);
            case 7:
                return StringDecoder.DecodeString(312646277);
            case 8:
                return StringDecoder.DecodeString(312646261);
            case 10:
                return StringDecoder.DecodeString(312647125);
            case 11:
                return StringDecoder.DecodeString(312647046);
            case 14:
                return StringDecoder.DecodeString(312646243);
            case 18:
                return StringDecoder.DecodeString(312646239);
            case 19:
                return StringDecoder.DecodeString(312647140);
            case 20:
                return StringDecoder.DecodeString(312647159);
            case 21:
                return StringDecoder.DecodeString(312646331);
            case 22:
                return StringDecoder.DecodeString(312646225);
            case 23:
                return StringDecoder.DecodeString(312646295);
            case 24:
                return StringDecoder.DecodeString(312647090);
            case 25:
                return StringDecoder.DecodeString(312646979);
            case 26:
                return StringDecoder.DecodeString(312646149);
            case 27:
                return StringDecoder.DecodeString(312646181);
            case 29:
                return StringDecoder.DecodeString(312647109);
            case 30:
                return StringDecoder.DecodeString(312646165);
            case 31:
                return StringDecoder.DecodeString(312646197);
            case 12:
                // Byte 12 takes its operator from the next byte. If that byte lies past the end,
                // the default name is returned and position stays on the 12.
                if (this.position + 1 < this.source.CurrentLength())
                {
                    this.position++;
                    int c = this.source[this.position];
                    switch (c)
                    {
                        case 3:
                            return StringDecoder.DecodeString(312646992);
                        case 4:
                            return StringDecoder.DecodeString(312646860);
                        case 5:
                            return StringDecoder.DecodeString(312647036);
                        case 9:
                            return StringDecoder.DecodeString(312646942);
                        case 10:
                            return StringDecoder.DecodeString(312647014);
                        case 11:
                            return StringDecoder.DecodeString(312694818);
                        case 12:
                            return StringDecoder.DecodeString(312646932);
                        case 14:
                            return StringDecoder.DecodeString(312646954);
                        case 15:
                            return StringDecoder.DecodeString(312646853);
                        case 18:
                            return StringDecoder.DecodeString(312646874);
                        case 20:
                            return StringDecoder.DecodeString(312647026);
                        case 21:
                            return StringDecoder.DecodeString(312646920);
                        case 22:
                            return StringDecoder.DecodeString(312647067);
                        case 23:
                            return StringDecoder.DecodeString(312647084);
                        case 24:
                            return StringDecoder.DecodeString(312646944);
                        case 26:
                            return StringDecoder.DecodeString(312646865);
                        case 27:
                            return StringDecoder.DecodeString(312646966);
                        case 28:
                            return StringDecoder.DecodeString(312646884);
                        case 29:
                            return StringDecoder.DecodeString(312694252);
                        case 30:
                            return StringDecoder.DecodeString(312646907);
                        case 34:
                            return StringDecoder.DecodeString(312646359);
                        case 35:
                            return StringDecoder.DecodeString(312646798);
                        case 36:
                            return StringDecoder.DecodeString(312647073);
                        case 37:
                            return StringDecoder.DecodeString(312646399);
                        // Any unlisted second byte, such as 0, 1 or 2, yields the default name,
                        // but position has already moved onto that byte.
                        default:
                            return StringDecoder.DecodeString(312646690);
                    }
                }

                return StringDecoder.DecodeString(312646690);
            default:
                return StringDecoder.DecodeString(312646690);
        }
    }
}
