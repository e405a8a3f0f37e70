/// <summary>
/// Decodes the token at CurrentPosition using charstring operand rules: bytes 0–31 are operators
/// and larger bytes begin numbers. ReadInteger maps 32–246 to b−139, 247–250 plus one byte to
/// (b−247)·256+b2+108 (247,0 gives 108), 251–254 to the negative form (251,0 gives −108), and 255
/// to a big-endian 32-bit value from four more bytes. Multi-byte reads leave CurrentPosition on the
/// token's last byte, and a token cut off by the buffer end yields 0. ReadString names operators
/// through StringTable, where byte 12 takes a second escape byte.
/// </summary>
internal sealed class CharStringReader : ByteReaderBase
{
    public CharStringReader(ByteBuffer data)
        : base(data)
    {
    }

    public ReadMode ReadTokenKind()
    {
        byte b = _buffer[CurrentPosition];
        if (b <= 31)
        {
            return ReadMode.DictionaryValue;
        }
        return ReadMode.NumberValue;
    }

    public int ReadInteger()
    {
        byte b = _buffer[CurrentPosition];
        if (b <= 31)
        {
            throw new FontDataException(StringTable.DecodeString(2109482007));
        }
        if (b <= 246)
        {
            return b - 139;
        }
        if (b <= 250)
        {
            if (CurrentPosition + 1 < _buffer.GetCount())
            {
                byte b2 = _buffer[++CurrentPosition];
                return (b - 247) * 256 + b2 + 108;
            }
        }
        else if (b <= 254)
        {
            if (CurrentPosition + 1 < _buffer.GetCount())
            {
                byte b2 = _buffer[++CurrentPosition];
                return -((b - 251) * 256) - b2 - 108;
            }
        }
        else if (CurrentPosition + 4 < _buffer.GetCount())
        {
            byte b3 = _buffer[++CurrentPosition];
            byte b4 = _buffer[++CurrentPosition];
            byte b5 = _buffer[++CurrentPosition];
            byte b6 = _buffer[++CurrentPosition];
            return (b3 << 24) | (b4 << 16) | (b5 << 8) | b6;
        }
        return 0;
    }

    public double ReadReal()
    {
        return 0.0;
    }

    public string ReadString()
    {
        byte b = _buffer[CurrentPosition];
        if (b > 31)
        {
            throw new FontDataException(StringTable.DecodeString(2109482007));
        }
        switch (b)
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
        case 9:
            return StringTable.DecodeString(2109583029);
        case 10:
            return StringTable.DecodeString(2109482583);
        case 11:
            return StringTable.DecodeString(2109482566);
        case 13:
            return StringTable.DecodeString(2109583013);
        case 14:
            return StringTable.DecodeString(2109482611);
        case 21:
            return StringTable.DecodeString(2109482377);
        case 22:
            return StringTable.DecodeString(2109482427);
        case 30:
            return StringTable.DecodeString(2109482245);
        case 31:
            return StringTable.DecodeString(2109482293);
        case 12:
            if (CurrentPosition + 1 < _buffer.GetCount())
            {
                CurrentPosition++;
                int num = _buffer[CurrentPosition];
                switch (num)
                {
                case 0:
                    return StringTable.DecodeString(2109583056);
                case 1:
                    return StringTable.DecodeString(2109583041);
                case 2:
                    return StringTable.DecodeString(2109583090);
                case 6:
                    return StringTable.DecodeString(2109583103);
                case 7:
                    return StringTable.DecodeString(2109583082);
                case 12:
                    return StringTable.DecodeString(2109505100);
                case 16:
                    return StringTable.DecodeString(2109582864);
                case 17:
                    return StringTable.DecodeString(2109504683);
                case 33:
                    return StringTable.DecodeString(2109582852);
                default:
                    return StringTable.DecodeString(2109482022);
                }
            }
            return StringTable.DecodeString(2109482022);
        default:
            return StringTable.DecodeString(2109482022);
        }
    }
}
