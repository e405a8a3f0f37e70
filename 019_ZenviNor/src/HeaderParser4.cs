/// <summary>
/// Reads an object header in a fixed order and stops with false when either the kind word or the
/// version word is not a defined enum member.
/// </summary>
internal sealed class HeaderParser4
{
    public bool TryReadHeader(ref ObjectHeaderData2 header, System.IO.Stream stream)
    {
        System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
        ushort kind = reader.ReadUInt16();
        if (System.Enum.IsDefined(typeof(HeaderKind), kind))
        {
            header.SetOwner((HeaderKind)kind);
        }
        else
        {
            return false;
        }

        header.SetFlags(reader.ReadUInt16());
        ushort version = reader.ReadUInt16();
        if (System.Enum.IsDefined(typeof(MetaVersion), version))
        {
            header.SetStyle((MetaVersion)version);
        }
        else
        {
            // Returning here leaves owner and flags already set in the caller's header and six
            // bytes consumed.
            return false;
        }

        // The remaining fields are read without checks: count (4 bytes), width (2), size (4) and
        // reserved (2), 18 bytes in all.
        header.SetCount(reader.ReadUInt32());
        header.SetWidth(reader.ReadUInt16());
        header.SetSize(reader.ReadUInt32());
        header.SetReserved(reader.ReadUInt16());
        return true;
    }
}
