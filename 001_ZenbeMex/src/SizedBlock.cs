/// <summary>
/// Base for byte blocks tagged with a one-byte type, with the payload array allocated to the given
/// size at construction. ToString gives a bracketed one-line summary of type and Length.
/// FormatDetails gives a multi-line listing with one line per payload byte, by index.
/// </summary>
internal abstract class SizedBlock : ArrayBase
{
    protected internal byte blockType;
    protected internal byte[] payload;
    protected internal SizedBlock(int size, byte blockType) : base(null, size)
    {
        payload = new byte[size];
        this.blockType = blockType;
    }
    protected internal SizedBlock(ArrayShape shape, int size, byte blockType) : base(shape, size)
    {
        this.blockType = blockType;
        // Both constructors allocate the payload at the same size passed to the base.
        payload = new byte[size];
    }
    public override string ToString()
    {
        System.Text.StringBuilder builder = new System.Text.StringBuilder(StringTable.GetString(1247432957));
        builder.Append(StringTable.GetString(1247433132) + blockType.ToString());
        builder.Append(StringTable.GetString(1247433112) + Length.ToString());
        return builder.Append(']').ToString();
    }
    public virtual string FormatDetails()
    {
        System.Text.StringBuilder builder = new System.Text.StringBuilder(StringTable.GetString(1247432928) + ArrayBase.LineSeparator);
        builder.Append(StringTable.GetString(1247432917) + blockType.ToString() + ArrayBase.LineSeparator);
        // The loop is bounded by the base's Length, not by payload.Length.
        for (int i = 0; i < Length; i++)
        {
            builder.Append(StringTable.GetString(1247433060) + i.ToString() + StringTable.GetString(1247432890) + payload[i].ToString() + ArrayBase.LineSeparator);
        }
        return builder.Append(']').ToString();
    }
    public byte GetPayloadByte(int index)
    {
        // An index outside the payload raises IndexOutOfRangeException.
        return payload[index];
    }
}
