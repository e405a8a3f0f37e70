/// <summary>
/// Provides a set of static methods for byte arrays.
/// </summary>
internal static class ByteArrayExtensions
{
    /// <summary>
    /// Finds the specified array inside an array.
    /// </summary>
    /// <param name="data">The data array to search in.</param>
    /// <param name="toFind">The array to find.</param>
    /// <returns>The index of the first occurrence, or -1.</returns>
    public static int IndexOf(this byte[] data, byte[] toFind)
    {
        if (IsInvalidInput(data, toFind))
            return -1;

        // Starts past data.Length - toFind.Length fail in Matches. For 5 data bytes and a 2-byte
        // pattern, the last start that can match is 3.
        for (int i = 0; i < data.Length; i++)
        {
            if (Matches(data, i, toFind))
            {
                return i;
            }
        }

        return -1;
    }

    /// <summary>
    /// Checks whether the array to find occurs in the array at the specified index.
    /// </summary>
    /// <param name="array">The array.</param>
    /// <param name="index">Index to start searching from.</param>
    /// <param name="toFind">The array to find.</param>
    /// <returns>True if the array to find occurs at the index.</returns>
    private static bool Matches(byte[] array, int index, byte[] toFind)
    {
        // Keeps the loop inside the array. For example, with length 5, index 4 and a 2-byte
        // pattern, 2 > 1, so this returns false.
        if (toFind.Length > (array.Length - index))
            return false;

        for (int i = 0; i < toFind.Length; i++)
        {
            if (array[index + i] != toFind[i])
                return false;
        }

        return true;
    }

    private static bool IsInvalidInput(byte[] data, byte[] toFind)
    {
        // A null or empty array, or a pattern longer than the data, gives -1. An empty pattern is
        // never found.
        return data == null || toFind == null || data.Length == 0 || toFind.Length == 0 || toFind.Length > data.Length;
    }
}
