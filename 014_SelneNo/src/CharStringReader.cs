/*
 * Reads numbers and operators from a byte program at position cyot of cyos. A byte from 0 to 31 is
 * an operator, and any larger byte starts a number. PeekKind classifies the byte without moving.
 * ReadNumber decodes one to five bytes into an integer, and ReadOperatorName maps a single or
 * escaped operator to a name from the string table. Both read methods advance cyot only over extra
 * bytes and leave it on the last byte they read, so the caller must step past it.
 */
using System.Linq;
using System.Text;

///  <summary>
/// Reads numbers and operators from a font outline program.
///  </summary>
internal sealed class CharStringReader : SequenceCursor
{
    public CharStringReader(ByteSegmentBuffer buffer) : base(buffer)
    {
    }

    public ActionKind PeekKind()
    {
        byte value = cyos[cyot];
        if (value <= 31)
        {
            return ActionKind.Operator;
        }

        return ActionKind.Operand;
    }

    /// <summary>
    /// Operator bytes are rejected with ProcessingException7.
    /// </summary>
    public int ReadNumber()
    {
        byte value = cyos[cyot];
        if (value <= 31)
        {
            throw new ProcessingException7(StringTable.GetString(1523041148));
        }

        // Single-byte range: 32 gives -107, 139 gives 0, 246 gives 107.
        if (value <= 246)
        {
            return value - 139;
        }

        // Bytes 247 to 250 take a second byte for values 108 to 1131: 247 then 0 gives 108, 250
        // then 255 gives 3*256+255+108 = 1131.
        if (value <= 250)
        {
            if (cyot + 1 < cyos.CurrentLength())
            {
                int next = cyos[++cyot];
                return (value - 247) * 256 + next + 108;
            }
        }
        else if (value <= 254)
        {
            // Bytes 251 to 254 give the same range negated: 251 then 0 gives -108, 254 then 255
            // gives -1131.
            if (cyot + 1 < cyos.CurrentLength())
            {
                int next = cyos[++cyot];
                return -((value - 251) * 256) - next - 108;
            }
        }
        else if (cyot + 4 < cyos.CurrentLength())
        {
            // Byte 255 needs four more bytes, combined big-endian into a signed 32-bit value; 00
            // 00 01 00 gives 256.
            int b1 = cyos[++cyot];
            int b2 = cyos[++cyot];
            int b3 = cyos[++cyot];
            int b4 = cyos[++cyot];
            return b1 << 24 | b2 << 16 | b3 << 8 | b4;
        }

        // Reached when the buffer ends before the extra bytes; 0 is returned and cyot stays on the
        // prefix byte.
        return 0;
    }

    public double ReadReal()
    {
        return 0d;
    }

    public string ReadOperatorName()
    {
        byte value = cyos[cyot];
        if (value > 31)
        {
            // Number bytes are rejected here, mirroring the check in ReadNumber.
            throw new ProcessingException7(StringTable.GetString(1523041148));
        }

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
        case 9:
            return StringTable.GetString(1522879105);
        case 10:
            return StringTable.GetString(1523040530);
        case 11:
            return StringTable.GetString(1523040737);
        case 13:
            return StringTable.GetString(1522877803);
        case 14:
            return StringTable.GetString(1523041932);
        case 21:
            return StringTable.GetString(1523041972);
        case 22:
            return StringTable.GetString(1523041950);
        case 30:
            return StringTable.GetString(1523040594);
        case 31:
            return StringTable.GetString(1523040562);
        // Byte 12 is an escape: the following byte picks the operator, and cyot moves onto it.
        case 12:
            if (cyot + 1 < cyos.CurrentLength())
            {
                cyot++;
                int escaped = cyos[cyot];
                switch (escaped)
                {
                case 0:
                    return StringTable.GetString(1522877761);
                case 1:
                    return StringTable.GetString(1522877809);
                case 2:
                    return StringTable.GetString(1522877796);
                case 6:
                    return StringTable.GetString(1522877788);
                case 7:
                    return StringTable.GetString(1522877744);
                case 12:
                    return StringTable.GetString(1523040339);
                case 16:
                    return StringTable.GetString(1522877740);
                case 17:
                    return StringTable.GetString(1522877754);
                case 33:
                    return StringTable.GetString(1522877720);
                default:
                    return StringTable.GetString(1523041101);
                }
            }

            // With no byte after the escape, cyot stays on 12 and the fallback name is returned.
            return StringTable.GetString(1523041101);
        default:
            // Single codes without a case, such as 0, 2 and 15 to 20, also get the fallback name.
            return StringTable.GetString(1523041101);
        }
    }
}
