/// <summary>
/// Stores one byte array, which SetData assigns and GetData returns by reference.
/// </summary>
internal sealed class PayloadHolder5 : RecordBase3
{
    private byte[] data;

    /// <summary>
    /// Gets the data.
    /// </summary>
    internal byte[] GetData()
    {
        return this.data;
    }

    internal void SetData(byte[] value)
    {
        this.data = value;
    }
}
