/// <summary>
/// Reader variant that builds its object reader as a BinaryStringReader using the current encoding.
/// It seeks to the owner handle before the base tail read and resets the handle base before writing
/// fields.
/// </summary>
internal class ByteDataReader : FlagSerializer
{
    protected override CadBinaryReader CreateObjectReader(byte[] data)
    {
        return new BinaryStringReader(data, GetEncoding());
    }

    protected override void ReadTail()
    {
        SeekToOwnerHandle();
        base.ReadTail();
    }

    protected override void WriteFields(BitWriter5 writer)
    {
        ResetHandleBase();
        base.WriteFields(writer);
    }
}
