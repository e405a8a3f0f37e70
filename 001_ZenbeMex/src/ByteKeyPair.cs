/// <summary>
/// Holds two byte arrays, storing the references it receives without copying.
/// </summary>
internal sealed class ByteKeyPair
{
    internal readonly byte[] first;
    internal readonly byte[] second;

    internal ByteKeyPair(byte[] first, byte[] second)
    {
        this.first = first;
        this.second = second;
    }
}
