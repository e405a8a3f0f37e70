/// <summary>
/// Provides methods to convert strings to ASCII byte arrays.
/// </summary>
[Api]
internal static class StringBytes
{
    /// <summary>
    /// Converts a substring to an ASCII byte array.
    /// </summary>
    [Api]
    public static byte[] ToByteArray(string content, int offset, int length)
    {
        byte[] result = new byte[length];
        for (int i = offset; i < offset + length; ++i)
        {
            // The cast keeps only the low 8 bits, so characters above 255 lose their high bits.
            result[i - offset] = (byte)content[i];
        }

        return result;
    }

    /// <summary>
    /// Converts a whole string to an ASCII byte array.
    /// </summary>
    [Api]
    public static byte[] ToByteArray(string content)
    {
        return ToByteArray(content, 0, content.Length);
    }

    /// <summary>
    /// Converts a string without its first and last characters to an ASCII byte array.
    /// </summary>
    [Api]
    public static byte[] ToByteArrayUnquoted(string content)
    {
        // This needs at least two characters. Shorter input gives a negative length, and the array
        // allocation throws.
        return ToByteArray(content, 1, content.Length - 2);
    }
}
