using ZenviNor;

/// <summary>
/// A binary record that keeps a single integer value.
/// </summary>
[StringValue]
internal sealed class ContentRecord : BinaryRecord
{
    private int value;

    public ContentRecord()
    {
        // Fixed record identifier set for every instance.
        Level = 1044;
    }

    ///<inheritdoc />
    public override int GetBodyLength() => 4;

    ///<inheritdoc />
    public override int GetFlags() => 5;

    /// <summary>
    /// Gets the value.
    /// </summary>
    public int GetValue()
    {
        return value;
    }

    /// <summary>
    /// Sets the value.
    /// </summary>
    public void SetValue(int value)
    {
        this.value = value;
    }

    ///<inheritdoc />
    protected override void InternalWriteData(StreamContainer writer)
    {
        StreamContainer container = writer;
        // Written most significant byte first.
        container.Write(BigEndianConverter.Int32ToBigEndianBytes(GetValue()));
    }
}
