/// <summary>
/// Stores a boolean as a one-byte record: true is written as 1 and false as 0, and any nonzero
/// first byte reads as set.
/// </summary>
internal sealed class ByteFlag : BinaryRecordBase
{
    private static byte[] GetBytes(bool value)
    {
        byte[] bytes = new byte[1];
        if (value)
        {
            bytes[0] = 1;
            return bytes;
        }

        return bytes;
    }

    public bool IsSet()
    {
        return this.Data[0] != 0;
    }
}
