/*
 * Byte array helpers that strip leading zero bytes, left-pad an array with zeros to a fixed
 * length, and pass an array to a ChecksumSource.
 */
using System;


internal sealed class ByteArrayUtils {
    public ByteArrayUtils() {
    }

    /// <summary>
    /// Stops at the first nonzero byte but never past the last byte, so {0,0,5,7} gives {5,7} and
    /// {0,0} gives {0}. The first byte is read before any length check, so data must not be empty.
    /// </summary>
    public static byte[] TrimLeadingZeros(byte[] data) {
        int start = 0;
        byte[] current;
        int position;
        do {
            current = data;
            position = start;
            start = position + 1;
        } while (current[position] == 0 && start < data.Length);
        start--;
        if (start > 0) {
            byte[] result = new byte[data.Length - start];
            System.Buffer.BlockCopy((System.Array)data, start, (System.Array)result, 0, result.Length);
            return result;
        }
        // When no byte is stripped, the same array instance is returned rather than a copy.
        return data;
    }

    public static byte[] PadLeft(byte[] data, int length) {
        byte[] result = new byte[length];
        // Copies data to the right end of the new array, so length must be at least data.Length.
        System.Buffer.BlockCopy((System.Array)data, 0, (System.Array)result, result.Length - data.Length, data.Length);
        return result;
    }

    public static byte[] ApplyTransform(ChecksumSource source, byte[] data) {
        return source.d(data);
    }
}
