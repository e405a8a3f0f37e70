/// <summary>
/// Byte-array copies and comparisons (through ByteArrayHelper).
/// </summary>
internal static class ArrayComparer
{
    internal static byte[] Copy(byte[] data)
    {
        return ByteArrayHelper.Clone(data);
    }

    /// <summary>
    /// Copies the elements of source to the start of target.
    /// </summary>
    internal static void CopyElements(byte[] source, byte[] target)
    {
        System.Buffer.BlockCopy(source, 0, target, 0, source.Length);
    }

    internal static void Fill(byte[] data, byte value)
    {
        ByteArrayHelper.Fill(data, value);
    }

    internal static bool AreEqual(byte[] first, byte[] second)
    {
        return ByteArrayHelper.AreEqual(first, second);
    }

    internal static bool bxfu(byte[] first, byte[] second)
    {
        return ByteArrayHelper.AreEqual(first, second);
    }

    internal static int bxfu(byte[] data)
    {
        return ByteArrayHelper.ComputeHash(data);
    }
}
