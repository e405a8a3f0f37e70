[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly")]
[Label]
internal sealed class ByteArrayRecord : BinaryBufferReader
{
    private int elementCount;

    /// <summary>
    /// Initializes a new instance of the <see cref="ByteArrayRecord"/> class.
    /// </summary>
    /// <param name="sourceData">The property data.</param>
    public ByteArrayRecord(byte[] sourceData)
        : base(sourceData)
    {
        this.SetOwner(BinaryRecordType.ElementCount);
    }

    /// <summary>
    /// Gets the element count.
    /// </summary>
    /// <value>The element count.</value>
    public int GetElementCount()
    {
        return this.elementCount;
    }

    /// <summary>
    /// Sets the element count.
    /// </summary>
    /// <value>The element count.</value>
    public void SetElementCount(int value)
    {
        this.elementCount = value;
    }

    /// <summary>
    /// Called when data is parsed.
    /// </summary>
    public override void Initialize()
    {
        this.SetElementCount(this.ReadInt32());
    }
}
