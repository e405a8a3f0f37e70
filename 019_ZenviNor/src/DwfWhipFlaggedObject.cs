/*
 * Reads a 16-bit flag value after the base fields, in one of two encodings chosen by the reader's
 * current token kind. Extended ASCII gives a name that maps to a single bit; extended binary gives
 * two bytes closed by a check byte. Any other kind, an unmatched name or a wrong check byte
 * throws. IsMaterialized is set only after a successful read.
 */
using System;
using ZenviNor.FileFormats.Dwf.Whip.Objects;

internal sealed class DwfWhipFlaggedObject : DwfWhipObject
{
    private ushort flags;

    internal ushort Flags()
    {
        return this.flags;
    }

    private void SetFlags(ushort value)
    {
        this.flags = value;
    }

    internal override void ReadFrom(WhipReader reader, IWhipDataReader data)
    {
        base.ReadFrom(reader, data);
        ObjectKind kind = reader.GetTokenKind();
        if (kind == ObjectKind.ExtendedAscii)
        {
            // Reads a name of up to 40 characters; each of the seven accepted names sets exactly
            // one bit, from 1 up to 64.
            string name = data.ReadString(40, false);
            if (string.Equals(name, ResourceStrings2.GetString(-923368662)))
            {
                this.SetFlags(1);
            }
            else if (string.Equals(name, ResourceStrings2.GetString(-923368646)))
            {
                this.SetFlags(2);
            }
            else if (string.Equals(name, ResourceStrings2.GetString(-923368694)))
            {
                this.SetFlags(4);
            }
            else if (string.Equals(name, ResourceStrings2.GetString(-923368678)))
            {
                this.SetFlags(8);
            }
            else if (string.Equals(name, ResourceStrings2.GetString(-923368214)))
            {
                this.SetFlags(16);
            }
            else if (string.Equals(name, ResourceStrings2.GetString(-923368198)))
            {
                this.SetFlags(32);
            }
            else if (string.Equals(name, ResourceStrings2.GetString(-923368246)))
            {
                this.SetFlags(64);
            }
            else
            {
                throw new Exception(ResourceStrings2.GetString(-923368230));
            }
            // Reached only after a name has matched one of the seven.
            reader.WriteTo(data);
        }
        else if (kind == ObjectKind.ExtendedBinary)
        {
            // BitConverter reads the two bytes in the machine's byte order, so any 16-bit value
            // can arrive here, not just single bits.
            this.SetFlags(BitConverter.ToUInt16(data.ReadBytes(2), 0));
            // The next byte must be 125 or the read fails.
            if (data.ReadBytes(1)[0] != 125)
            {
                throw new Exception(ResourceStrings2.GetString(-923368597));
            }
        }
        else
        {
            throw new Exception(ResourceStrings2.GetString(-923368618));
        }
        this.IsMaterialized = true;
    }
}
