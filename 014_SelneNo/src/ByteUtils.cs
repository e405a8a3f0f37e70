using System;

/// <summary>
/// Exposes auxiliary functions
/// </summary>
internal sealed class ByteUtils
{
    /// <summary>
    /// Discards leading zeros in the byte array
    /// </summary>
    /// <param name="data">Original data</param>
    /// <returns>Result data</returns>
    public static byte[] TrimLeadingZeros(byte[] data)
    {
        // For [0, 0, 5, 7] the loop stops after reading 5 with index 3. It is then stepped back to
        // 2, and the result is [5, 7].
        int index = 0;
        while (true)
        {
            if (data[index++] != 0)
            {
                break;
            }

            if (index >= data.Length)
            {
                break;
            }
        }

        index--;

        // When the first byte is nonzero, the same array instance is returned rather than a copy.
        if (index > 0)
        {
            byte[] newArray = new byte[data.Length - index];
            Buffer.BlockCopy(data, index, newArray, 0, newArray.Length);
            return newArray;
        }
        else
        {
            return data;
        }
    }

    /// <summary>
    /// Pads the byte array with leading zeros
    /// </summary>
    /// <param name="array">Original data</param>
    /// <param name="size">New size</param>
    /// <returns>Result data</returns>
    public static byte[] PadToLength(byte[] array, int size)
    {
        var newArray = new byte[size];
        // Bytes are right-aligned: padding [5, 7] to size 4 gives [0, 0, 5, 7]. A size smaller
        // than the input length makes BlockCopy throw.
        Buffer.BlockCopy(array, 0, newArray, newArray.Length - array.Length, array.Length);

        return newArray;
    }

    /// <summary>
    /// Transforms the array
    /// </summary>
    /// <param name="source">Transform instance</param>
    /// <param name="input">Input data</param>
    /// <returns>Transformed data</returns>
    public static byte[] Transform(ByteTransform source, byte[] input)
    {
        return source.Transform(input);
    }
}
