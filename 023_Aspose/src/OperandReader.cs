/*
 * Decodes Type 2 charstring tokens at the inherited buffer position. Lead bytes of 32 and above
 * are number encodings, and ReadInt computes their values. Lead bytes up to 31 are operators, and
 * ReadOperatorName maps them to names through ResourceCache lookups. Both readers look at
 * buffer[position] without advancing first. Multi-byte forms leave position on the last byte they
 * read, not past it. Each multi-byte form checks CurrentLength before it reads the extra bytes.
 */
using System;

/// <summary>
/// Type 2 Charstring reader
/// </summary>
internal sealed class OperandReader : MessageBase
{
    /// <summary>
    /// Reader constructor.
    /// </summary>
    /// <param name="input">Buffer holding the charstring bytes.</param>
    public OperandReader(SegmentedBuffer input)
        : base(input)
    {
    }

    /// <summary>
    /// Classifies the current byte by value alone: 31 or below yields Number and anything higher
    /// yields Operator. Position does not move.
    /// </summary>
    public OperandKind PeekKind()
    {
        // All the number operators are in range 32 to 255
        if (buffer[position] <= 31)
        {
            return OperandKind.Number;
        }
        else
        {
            return OperandKind.Operator;
        }
    }

    /// <summary>
    /// One-byte values from 32 to 246 map to b0 - 139, so 32 gives -107 and 139 gives 0, and
    /// position stays on the lead byte.
    /// </summary>
    public int ReadInt()
    {
        // Decode a Type 2 Charstring Number
        byte b0 = buffer[position];

        if (b0 <= 31)
        {
            throw new FormatError(ResourceCache.Lookup(596722290));
        }

        // These are checked in order
        if (b0 <= 246)
        {
            // One integer byte
            // -107 to 107
            return b0 - 139;
        }

        if (b0 <= 250)
        {
            // Two integer byte 
            // 108 to 1131
            if (position + 1 < buffer.CurrentLength())
            {
                // For example, 247 then 0 gives 108, and 250 then 255 gives 3*256 + 255 + 108 =
                // 1131.
                return ((b0 - 247) * 256) + buffer[++position] + 108;
            }
        }
        else if (b0 <= 254)
        {
            // Two Integer bytes
            // -1131 to -108
            if (position + 1 < buffer.CurrentLength())
            {
                // For example, 251 then 0 gives -108, and 254 then 255 gives -768 - 255 - 108 =
                // -1131.
                return (-((b0 - 251) * 256)) - buffer[++position] - 108;
            }
        }
        else // 255
        {
            // Four integer bytes
            // 16 bit signed and 16 bit fraction

            // special case - only 4 bytes
            if (position + 4 < buffer.CurrentLength())
            {
                byte fourthByte = buffer[++position];
                // Joins the next four bytes high byte first into the raw 32-bit pattern, with no
                // scaling of the 16.16 fraction. Position ends on the fourth byte.
                return (fourthByte << 24) | (buffer[++position] << 16) | (buffer[++position] << 8) | buffer[++position];
            }
        }
        // Reached when the bytes a form needs would run past CurrentLength; position then stays on
        // the lead byte.
        return 0;
    }

    public double ReadReal()
    {
        return 0;
    }

    public String ReadOperatorName()
    {
        // Here we return the actual operator.
        byte operand = buffer[position];

        // Bytes above 31 are number encodings, so asking for an operator name there is a format
        // error.
        if (operand > 31)
        {
            throw new FormatError(ResourceCache.Lookup(596722290));
        }

        // Single-byte operators leave position on the operator byte itself.
        switch (operand)
        {
            case 0x1:
                return ResourceCache.Lookup(596721852);
            case 0x3:
                return ResourceCache.Lookup(596721812);
            case 0x4:
                return ResourceCache.Lookup(596721804);
            case 0x5:
                return ResourceCache.Lookup(596721874);
            case 0x6:
                return ResourceCache.Lookup(596721718);
            case 0x7:
                return ResourceCache.Lookup(596721918);
            case 0x8:
                return ResourceCache.Lookup(596721678);
            case 0x9:
                return ResourceCache.Lookup(596711121);
            case 0xA:
                return ResourceCache.Lookup(596722606);
            case 0xB:
                return ResourceCache.Lookup(596722675);
            case 0xC:
                // Byte 12 is a two-byte escape. When a second byte exists, position moves onto it
                // and that byte picks the name. Unlisted second bytes return the same fallback
                // lookup as the outer default.
                if (position + 1 < buffer.CurrentLength())
                {
                    position++;
                    byte operand2 = buffer[position];

                    switch (operand2)
                    {
                        case 0x0:
                            return ResourceCache.Lookup(596710929);
                        case 0x1:
                            return ResourceCache.Lookup(596711105);
                        case 0x2:
                            return ResourceCache.Lookup(596710962);
                        case 0x6:
                            return ResourceCache.Lookup(596710954);
                        case 0x7:
                            return ResourceCache.Lookup(596710926);
                        case 0xC:
                            return ResourceCache.Lookup(596722519);
                        case 0x10:
                            return ResourceCache.Lookup(596711034);
                        case 0x11:
                            return ResourceCache.Lookup(596711028);
                        case 0x21:
                            return ResourceCache.Lookup(596710998);
                        default:
                            return ResourceCache.Lookup(596722245);
                    }
                }
                // A truncated escape returns the fallback name without moving position.
                return ResourceCache.Lookup(596722245);
            case 0xD:
                return ResourceCache.Lookup(596710951);
            case 0xE:
                return ResourceCache.Lookup(596721692);
            case 0x15:
                return ResourceCache.Lookup(596721860);
            case 0x16:
                return ResourceCache.Lookup(596721706);
            case 0x1E:
                return ResourceCache.Lookup(596721774);
            case 0x1F:
                return ResourceCache.Lookup(596721742);
            default:
                return ResourceCache.Lookup(596722245);
        }
    }
}
