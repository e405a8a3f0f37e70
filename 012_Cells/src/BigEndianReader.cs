/// <summary>
/// Wraps a BinaryReader over the given stream and offers big-endian reads. Each multi-byte read
/// takes BinaryReader's little-endian value and passes it through the matching IoUtil byte-order
/// reversal, while single bytes and byte arrays pass straight through. ReadChars widens one byte
/// per character with no text decoding, so each char holds a value from 0 to 255.
/// </summary>
internal sealed class BigEndianReader
{
    private System.IO.BinaryReader br;
    public BigEndianReader(System.IO.Stream stream)
    {
        br = new System.IO.BinaryReader(stream);
    }
    public System.IO.Stream BaseStream()
    {
        return br.BaseStream;
    }
    public int ReadBigEndianInt32()
    {
        return IoUtil.ReverseByteOrderInt(br.ReadInt32());
    }
    public uint ReadBigEndianUInt32()
    {
        return IoUtil.ReverseByteOrderUInt(br.ReadUInt32());
    }
    public short ReadBigEndianInt16()
    {
        return IoUtil.ReverseByteOrderShort(br.ReadInt16());
    }
    public ushort ReadBigEndianUInt16()
    {
        return IoUtil.ReverseByteOrderUShort(br.ReadUInt16());
    }
    public byte ReadByteValue()
    {
        return br.ReadByte();
    }
    public byte[] ReadBytes(int count)
    {
        return br.ReadBytes(count);
    }
    public char[] ReadChars(int count)
    {
        char[] chars = new char[count];
        for (int i = 0; i < chars.Length; i++)
        {
            chars[i] = (char)br.ReadByte();
        }
        return chars;
    }
}
