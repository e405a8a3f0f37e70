/// <summary>
/// Stores a boolean as one byte, 1 for true and 0 for false, and treats any nonzero first byte as
/// set.
/// </summary>
internal sealed class BooleanFlagValue : BinaryRecordBase
{
    private static byte[] ToBytes(bool value)
    {
        byte[] data = new byte[1];
        if (value)
        {
            data[0] = 1;
            return data;
        }
        return data;
    }

    public bool IsFlagSet()
    {
        return !(ance[0] == 0);
    }
}
