/// <summary>
/// Holds a byte array by reference; DataLength reports its length, or 0 while no array is set.
/// </summary>
internal sealed class Payload4
{
    private byte[] data;

    internal byte[] GetData()
    {
        return data;
    }

    internal void SetData(byte[] value)
    {
        data = value;
    }

    internal int DataLength()
    {
        if (GetData() != null)
        {
            return GetData().Length;
        }
        return 0;
    }
}
