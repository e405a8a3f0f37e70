/// <summary>
/// Concatenates the byte forms of a mixed object array into one buffer, in array order, for byte,
/// byte[] and the six integer types from short to ulong.
/// </summary>
internal static class BinaryPacker {
    public static byte[] PackBytes(object[] values) {
        // A null array gives null, while an empty array gives an empty buffer.
        if (values == null) {
            return null;
        }
        System.Collections.Generic.List<byte> bytes = new System.Collections.Generic.List<byte>();
        for (int i = 0; i < values.Length; i++) {
            object item = values[i];
            // Null entries and entries of any other type are skipped silently, so the output can
            // be shorter than the array suggests.
            if (item != null) {
                if (item is byte) {
                    bytes.Add((byte)item);
                } else if (item is byte[]) {
                    bytes.AddRange((byte[])item);
                } else if (item is short) {
                    // BitConverter uses the machine's byte order, so on a little-endian host the
                    // short 0x0102 becomes the bytes 02 01.
                    bytes.AddRange(System.BitConverter.GetBytes((short)item));
                } else if (item is ushort) {
                    bytes.AddRange(System.BitConverter.GetBytes((ushort)item));
                } else if (item is int) {
                    bytes.AddRange(System.BitConverter.GetBytes((int)item));
                } else if (item is uint) {
                    bytes.AddRange(System.BitConverter.GetBytes((uint)item));
                } else if (item is long) {
                    bytes.AddRange(System.BitConverter.GetBytes((long)item));
                } else if (item is ulong) {
                    bytes.AddRange(System.BitConverter.GetBytes((ulong)item));
                }
            }
        }
        return bytes.ToArray();
    }
}
