/// <summary>
/// Returns the input array itself and ignores offset and count.
/// </summary>
internal sealed class PassThroughFilter : IByteFilter
{
    public byte[] Filter(byte[] data, int offset, int count)
    {
        return data;
    }
}
