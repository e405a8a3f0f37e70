/// <summary>
/// Encodes a bool as one byte, 1 or 0; any nonzero first byte of agjz reads as set.
/// </summary>
sealed class BooleanFlag : ByteEncodingBase
{
    private static byte[] ToBytes(bool a)
    {
        byte[] b = new byte[1];
        if (a)
        {
            b[0] = 1;
        }
        return b;

    }

    public bool IsFlagSet()
    {
        return (agjz[0] != 0 ? true : false);
    }

}
