/// <summary>
/// Reads one payload field: ReadPayload takes the next 32-bit integer from the reader and stores it
/// as Size, which is zero until then.
/// </summary>
internal sealed class SizeReader : AbstractBase
{
    int mSize;

    /// <summary>
    /// Gets the size value.
    /// </summary>
    public int Size
    {
        get { return mSize; }
        private set { mSize = value; }
    }

    /// <summary>
    /// Reads the next int32 as the size value.
    /// </summary>
    protected override void ReadPayload()
    {
        Size = GetReader().ReadInt32();
    }
}
