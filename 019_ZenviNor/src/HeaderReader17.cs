/*
 * Reads one header record in a fixed field order: a uint32 revision, three uint16 fields, then a
 * uint16 that must be a defined SlotKind.
 */
using System;
using System.IO;

internal sealed class HeaderReader17 : EntityReader
{
    internal override ShallowCloneable ReadEntity(BinaryReader a)
    {
        UShortPair3 b = new UShortPair3();
        b.SetRevision(a.ReadUInt32());
        b.SetFirstValue(a.ReadUInt16());
        b.SetSecondValue(a.ReadUInt16());
        b.SetFormat(a.ReadUInt16());
        ushort c = a.ReadUInt16();
        // Any other value throws ReaderIoError, by which point 12 bytes have already been consumed
        // from the stream.
        if (Enum.IsDefined(typeof(SlotKind), c))
        {
            b.SetExtension((SlotKind)c);
        }
        else
        {
            throw new ReaderIoError(ResourceStrings2.GetString(-922805221));
        }
        return b;
    }
}
