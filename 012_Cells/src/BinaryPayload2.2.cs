internal sealed class BinaryPayload2
{
    internal static ushort Signature = 61728;

    internal byte[] data = null;

    /// <summary>
    /// get count in bytes
    /// </summary>
    internal int GetDataLength()
    {
        // A null buffer reports a length of zero, so callers need no null check.
        if (data == null)
        {
            return 0;
        }
        return data.Length;
    }
}
