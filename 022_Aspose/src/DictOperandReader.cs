/*
 * Reads operand and operator values from a byte-encoded font dictionary, using the base reader's
 * buffer and its shared position field. A caller first asks PeekOperandKind what kind of value
 * starts at the current byte. It then calls ReadInteger or ReadReal for an operand, or
 * ReadOperatorName for an operator. Each reader leaves position on the last byte it consumed, not
 * past it, so the caller moves on between items.
 */
using System.Globalization;

internal sealed class DictOperandReader : ByteReaderBase
{
    public DictOperandReader(ByteBuffer stream) :
        base(stream)
    {
    }

    /// <summary>
    /// Read operand type
    /// </summary>
    /// <returns>
    /// Other - if other
    /// Integer - if integer
    /// Real - if real
    /// </returns>
    public ReadMode PeekOperandKind()
    {
        // Bytes 28, 29 and 32 through 254 begin integers, and byte 30 begins a packed real. Every
        // other byte is reported as Other; bytes up to 31 are the ones ReadOperatorName accepts.
        byte peek = buffer[this.position];
        if (peek >= 28 && peek <= 29 || peek >= 32 && peek <= 254)
        {
            return ReadMode.Integer;
        }
        if (peek == 30)
        {
            return ReadMode.Real;
        }
        return ReadMode.Other;
    }

    /// <summary>
    /// Reads the operand integer value
    /// </summary>
    /// <returns>Returns the operand integer value</returns>
    public int ReadInteger()
    {
        byte peek = buffer[this.position];
        int fourbytenumber;
        if (peek == 28)
        {
            // Byte 28 is followed by a two-byte big-endian value, and the cast to short
            // sign-extends it, so FF FE gives -2. If fewer than two bytes follow, nothing is
            // consumed and the method falls through to the final return of 0.
            if ((this.position + 2) < buffer.Length)
            {
                int highByte = buffer[++this.position];
                int lowByte = buffer[++this.position];
                return (short)(highByte << 8 | lowByte);
            }
        }

        else if (peek == 29)
        {
            // Byte 29 is followed by four big-endian bytes assembled into an int, so a first byte
            // of 0x80 or more produces a negative result. If fewer than four bytes remain, the
            // method returns 0 without consuming anything.
            if ((this.position + 4) < buffer.Length)
            {
                int byte1 = buffer[++this.position];
                int byte2 = buffer[++this.position];
                int byte3 = buffer[++this.position];
                int byte4 = buffer[++this.position];
                fourbytenumber = byte1 << 24 | byte2 << 16 | byte3 << 8 | byte4;
                return fourbytenumber;
            }
        }
        else
        {
            // Any other byte up to 246 stands alone and yields the byte minus 139: 32 gives -107,
            // 139 gives 0 and 246 gives 107. Position does not move.
            if (peek <= 246)
            {
                return peek - 139;
            }
            // Bytes 247 to 250 take one more byte and yield (peek-247)*256 + second + 108. So
            // 247,0 gives 108 and 250,255 gives 1131. If no second byte is present, the result is
            // 0.
            if (peek <= 250)
            {
                if (this.position + 1 < buffer.Length)
                {
                    int secondByte = buffer[++this.position];
                    return (((peek - 247) * 256) + secondByte) + 108;
                }
                return 0;
            }
            // Bytes 251 to 254 mirror that range as negatives: 251,0 gives -108 and 254,255 gives
            // -1131. Byte 255, or a missing second byte, reaches the final return of 0.
            if ((peek <= 254) && (this.position + 1 < buffer.Length))
            {
                int secondByte = buffer[++this.position];
                return -((peek - 251) * 256) - secondByte - 108;
            }
        }

        return 0;
    }

    /// <summary>
    /// Reads the real value
    /// </summary>
    /// <returns>Returns the real value</returns>
    public double ReadReal()
    {
        // The byte at position is the real marker, so decoding starts at the next byte. Each byte
        // holds two nibbles, high nibble first. The nibbles are turned into text, and the text is
        // parsed at the end with the invariant culture, so the result does not depend on the
        // thread culture.
        byte current = this.buffer[++this.position];
        System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
        bool highNibble = true;
        bool finished = false;
        while (!finished)
        {
            byte nibble;
            if (highNibble)
            {
                nibble = (byte)(current >> 4);
            }
            else
            {
                nibble = (byte)(current & 15);
            }
            // Nibbles 0 to 9 are digits. Nibble 10 appends the invariant decimal separator, 11
            // appends 'E', 12 appends a decoded string and 14 appends a minus sign; 13 appends
            // nothing and 15 ends the number. For example, the bytes 2A 5F after the marker give
            // "2.5" and then stop.
            if (nibble <= 9)
            {
                stringBuilder.Append(nibble);
            }
            else
            {
                switch (nibble)
                {
                    case 10:
                        stringBuilder.Append(System.Globalization.CultureInfo.InvariantCulture.NumberFormat.NumberDecimalSeparator);
                        break;
                    case 11:
                        stringBuilder.Append('E');
                        break;
                    case 12:
                        stringBuilder.Append(StringTable.DecodeString(2109487659));
                        break;
                    case 14:
                        stringBuilder.Append('-');
                        break;
                    case 15:
                        finished = true;
                        break;
                    default:
                        break;
                }
            }

            // The next byte is read only after both nibbles of the current one are used. Position
            // therefore ends on the byte that holds the terminating nibble.
            if (!finished)
            {
                highNibble = !highNibble;
                if (highNibble)
                {
                    current = this.buffer[++this.position];
                }
            }
        }

        // If the first nibble is 15, the text is empty and double.Parse throws a FormatException.
        return double.Parse(stringBuilder.ToString(), CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Reads the command
    /// </summary>
    /// <returns>Returns the command</returns>
    public string ReadOperatorName()
    {
        // Operator codes are bytes 0 to 31; any higher byte throws FontDataException. The one-byte
        // codes 6 to 11 and 19 to 21 map directly to names without moving position. Any other code
        // except 12 returns the same fallback string used for unknown escapes.
        byte keyword = buffer[this.position];
        if (keyword > 31)
        {
            throw new FontDataException(StringTable.DecodeString(2109482007));
        }
        switch (keyword)
        {
            case 6:
                return StringTable.DecodeString(2109487696);
            case 7:
                return StringTable.DecodeString(2109487681);
            case 8:
                return StringTable.DecodeString(2109487734);
            case 9:
                return StringTable.DecodeString(2109487716);
            case 10:
                return StringTable.DecodeString(2109487519);
            case 11:
                return StringTable.DecodeString(2109487499);
            case 19:
                return StringTable.DecodeString(2109487543);
            case 20:
                return StringTable.DecodeString(2109487523);
            case 21:
                return StringTable.DecodeString(2109487575);
            case 12:
                {
                    // Code 12 is an escape: position moves to the next byte, and that byte picks
                    // the name. Known second bytes are 9 to 14 and 17 to 19, and any other value
                    // gets the fallback string. When 12 is the last byte, position stays unchanged
                    // and the fallback string is returned.
                    if ((this.position + 1) < buffer.Length)
                    {
                        this.position++;
                        int key = buffer[this.position];
                        switch (key)
                        {
                            case 9:
                                return StringTable.DecodeString(2109487563);
                            case 10:
                                return StringTable.DecodeString(2109487611);
                            case 11:
                                return StringTable.DecodeString(2109487595);
                            case 12:
                                return StringTable.DecodeString(2109487386);
                            case 13:
                                return StringTable.DecodeString(2109487370);
                            case 14:
                                return StringTable.DecodeString(2109487418);
                            case 17:
                                return StringTable.DecodeString(2109487402);
                            case 18:
                                return StringTable.DecodeString(2109487454);
                            case 19:
                                return StringTable.DecodeString(2109487472);
                        }
                        return StringTable.DecodeString(2109482022);
                    }
                    return StringTable.DecodeString(2109482022);
                }
        }
        return StringTable.DecodeString(2109482022);
    }
}
