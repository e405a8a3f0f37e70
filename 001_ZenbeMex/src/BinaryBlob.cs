/// <summary>
/// Wraps a byte array without copying it. GetBytes returns that same array, CopyTo copies all of it
/// at an offset, and both CopyTo and GetValue return its length.
/// </summary>
internal sealed class BinaryBlob : IChecksum
{
    private readonly byte[] data;

    public BinaryBlob(byte[] bytes)
    {
        data = bytes;
    }

    public byte[] GetBytes()
    {
        return data;
    }

    public int CopyTo(byte[] destination, int offset)
    {
        System.Array.Copy((System.Array)data, 0, (System.Array)destination, offset, data.Length);
        return data.Length;
    }

    public int GetValue()
    {
        return data.Length;
    }
}
