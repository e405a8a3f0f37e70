using SelneNo;

[Configuration(FormatKind.Serializable)]
[Label]
internal sealed class RawDataRecord2 : BinaryRecord
{
    private byte[] data;

    [DefaultConstructor]
    public RawDataRecord2()
    {
        SetFlags(1061);
    }

    /// <summary>
    /// Gets the length.
    /// </summary>
    public override int GetDataLength()
    {
        // The data length is always 16 and the fixed length is always 7, whatever Data holds.
        return 16;
    }

    /// <summary>
    /// Gets or sets the data.
    /// </summary>
    /// <value>
    /// The data.
    /// </value>
    [Serialized]
    public byte[] Data
    {
        get { return data; }
        set { data = value; }
    }

    public override int GetFixedLength()
    {
        return 7;
    }

    protected override void WriteData(StreamContainer stream)
    {
        // Data is written unchanged with no length prefix.
        stream.Write(Data);
    }
}
