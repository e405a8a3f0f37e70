/*
 * Reads a fixed-layout header from a binary stream into a FileHeader, one field at a time in
 * stream order. The header is rejected with ParseException2 when either of two enum-coded fields
 * holds an undefined value.
 */
using System.Runtime.CompilerServices;
using System;
using System.IO;

internal sealed class HeaderReader5 : BinaryElementReader 
{
    public HeaderReader5() 
    {
    }

    internal override Record ReadElement(BinaryReader reader) 
    {
        FileHeader h = new FileHeader();
        ((FileHeaderBase)h).d(reader.ReadUInt32());
        h.d(reader.ReadInt32());
        h.v(reader.ReadInt32());
        ((FileHeaderBase)h).d(reader.ReadUInt16());
        ushort br = reader.ReadUInt16();
        // The raw ushort is checked before the cast, because a cast alone would accept any number.
        // Enum.IsDefined needs the boxed value to have the enum's underlying type, or it throws.
        if (Enum.IsDefined(typeof(HeaderKind2), (object)br)) 
        {
            ((FileHeaderBase)h).d((HeaderKind2)br);
        }
        else 
        {
            throw new ParseException2(ResourceCache.Lookup(596888800));
        }

        uint dr = reader.ReadUInt32();
        // A value that is a combination of named values, but is not itself named, also fails this
        // check.
        if (Enum.IsDefined(typeof(HeaderFlags), (object)dr)) 
        {
            h.d((HeaderFlags)dr);
        }
        else 
        {
            throw new ParseException2(ResourceCache.Lookup(596888638));
        }

        h.d(reader.ReadUInt32());
        h.c(reader.ReadInt32());
        h.t(reader.ReadInt32());
        h.v(reader.ReadUInt32());
        h.c(reader.ReadUInt32());
        return h;
    }
}
