/// <summary>
/// Static byte-array helpers that strip leading zero bytes, right-align data in a zero-filled
/// array, or pass data to a transformer.
/// </summary>
internal sealed class ArrayUtils {
    public ArrayUtils() {
    }
    public static byte[] TrimLeadingZeros(byte[] data) {
        int start = 0;
        // The loop stops before the last byte, so {0,0,0} becomes {0}, and empty input returns
        // itself.
        while (start < data.Length - 1 && data[start] == 0) {
            start++;
        }
        if (start > 0) {
            byte[] result = new byte[data.Length - start];
            System.Buffer.BlockCopy(data, start, result, 0, result.Length);
            return result;
        }
        return data;
    }
    public static byte[] PadLeft(byte[] data, int length) {
        byte[] result = new byte[length];
        // Needs length >= data.Length. For example, {1,2} padded to 4 gives {0,0,1,2}.
        System.Buffer.BlockCopy(data, 0, result, result.Length - data.Length, data.Length);
        return result;
    }
    public static byte[] ApplyTo(Transformer transformer, byte[] data) {
        return transformer.d(data);
    }
}
