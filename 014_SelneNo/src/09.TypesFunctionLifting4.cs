internal sealed class MetafileRecordHeader : ResourceDataBase
{
    private ushort handle;

    public ushort GetHandle()
    {
        return handle;
    }

    public void SetHandle(ushort value)
    {
        handle = value;
    }

    protected override byte[] BuildData()
    {
        // Six bytes: the handle goes big-endian at offset 4, after the four-byte constant.
        byte[] data = new byte[6];
        ByteOrderConverter.WriteUInt32BigEndian(1649100612u, data, 0);
        ByteOrderConverter.WriteUInt16BigEndian(handle, data, 4);
        return data;
    }
}
