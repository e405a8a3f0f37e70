using System;

internal sealed class ByteArrayUtils {
    /// <summary>
    /// Gets the significant bytes.
    /// </summary>
    /// <param name="data">The raw data.</param>
    /// <returns>raw data without extra zeros</returns>
    public static byte[] TrimLeadingZeros(byte[] data) {
        int i;
        for (i = 0; (data[i++] == 0) && (i < data.Length);) { }
        i--;
        if (i > 0) {
            byte[] result = new byte[data.Length - i];
            Buffer.BlockCopy(data, i, result, 0, result.Length);
            return result;
        }
        return data;
    }
    /// <summary>
    /// converts byte array to desired length array filling extra array elements with zeros
    /// </summary>
    /// <param name="data">the source data</param>
    /// <param name="size">length of target array</param>
    /// <returns>target array</returns>
    public static byte[] PadLeft(byte[] data, int size) {
        byte[] extendedBytes = new byte[size];
        Buffer.BlockCopy(data, 0, extendedBytes, extendedBytes.Length - data.Length, data.Length);
        return extendedBytes;
    }
    public static byte[] ApplyTransform(ByteFilter creator, byte[] bytes) {
        return creator.Apply(bytes);
    }
}
