/// <summary>
/// Reads a fixed binary header from the stream field by field into the caller's struct. The struct
/// is passed by ref, so each field is stored as soon as it is read.
/// </summary>
internal sealed class FileHeaderParser2
{
    public bool TryReadFileHeader(ref BinaryHeader header, System.IO.Stream stream)
    {
        System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
        uint magic = reader.ReadUInt32();

        // A wrong magic number returns false before anything is stored, but its four bytes have
        // already been consumed.
        if (magic != 2596720087u)
        {
            return false;
        }

        header.SetMagic(magic);
        short flags = reader.ReadInt16();
        header.SetFlags(flags);
        Int16Bounds bounds = (Int16Bounds)new BlockReader3().ReadEntity(reader);
        header.SetHeader(bounds);
        ushort tag = reader.ReadUInt16();
        header.SetTag(tag);
        int reserved;
        reserved = reader.ReadInt32();

        // A nonzero reserved value throws instead of returning false, and by then magic, flags,
        // bounds and tag are already stored.
        if (reserved != 0)
        {
            throw new System.ArgumentException(ResourceStrings2.GetString(-922805244));
        }

        header.SetReserved(reserved);
        short level = reader.ReadInt16();
        header.SetLevel(level);
        return true;
    }
}
