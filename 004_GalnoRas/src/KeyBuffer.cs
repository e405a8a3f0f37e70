/// <summary>
/// Stores a copy of appended bytes, later passed with Prepend's data to GaloisFieldOps.Multiply.
/// </summary>
internal sealed class KeyBuffer : IByteWriter
{
    private byte[] key;

    public void Append(byte[] data)
    {
        this.key = (byte[])data.Clone();
    }

    public void Prepend(byte[] data)
    {
        GaloisFieldOps.Multiply(data, this.key);
    }
}
