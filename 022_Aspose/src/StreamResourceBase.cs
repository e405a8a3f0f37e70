/// <summary>
/// Holds a named header and a byte array, with the header length fixed to the array length at
/// construction. The protected WriteValues overloads let subclasses write fixed-size integers at
/// absolute offsets through one writer created over that array. Each call seeks first, so the calls
/// can come in any order.
/// </summary>
internal class StreamResourceBase
{
    public StreamHeader header;
    public byte[] data;
    private BigEndianWriter3 writer;

    public StreamResourceBase(string ns, byte[] byteData)
    {
        header = new StreamHeader();
        header.Name = ns;
        header.Length = (uint)byteData.Length;
        data = byteData;

        writer = new BigEndianWriter3(byteData);
    }

    protected void WriteValues(int offset, int value)
    {
        writer.Seek(offset);
        writer.WriteInt32(value);
    }

    protected void WriteValues(int offset, uint value)
    {
        writer.Seek(offset);
        writer.WriteUInt32(value);
    }

    protected void WriteValues(int offset, short value)
    {
        writer.Seek(offset);
        writer.WriteInt16(value);
    }

    protected void WriteValues(int offset, ushort value)
    {
        writer.Seek(offset);
        writer.WriteUInt16(value);
    }

    protected void WriteValues(int offset, byte value)
    {
        writer.Seek(offset);
        writer.WriteByte(value);
    }
}
