/// <summary>
/// Holds two byte arrays as cipher parameters, keeping the caller's arrays as given and returning
/// them without copying.
/// </summary>
internal sealed class ByteDataPair : CipherParameters3
{
    private readonly byte[] secondData;
    private readonly byte[] firstData;

    public ByteDataPair(byte[] first, byte[] second)
    {
        firstData = first;
        secondData = second;
    }

    public byte[] GetFirstData() { return firstData; }
    public byte[] GetSecondData() { return secondData; }
}
