/// <summary>
/// Converts a supported value to bytes and computes the same byte count. Strings are encoded as
/// ASCII, byte arrays are used as they are, ushort, uint and int are written by BitConverter, and
/// EmbeddedTextStore uses its own methods. Null throws ArgumentNullException, and any other type
/// throws NotSupportedException.
/// </summary>
internal static class ValueByteConverter
{
    private static readonly System.Text.Encoding encoding = System.Text.Encoding.ASCII;
    /// <summary>
    /// The type checks match boxed values exactly, so a boxed short or long is not treated as
    /// ushort or int and throws. A ushort array is not one of the cases here and also throws.
    /// </summary>
    public static int GetByteCount(object value)
    {
        if (value == null)
        {
            throw new System.ArgumentNullException(StringTable.GetString(1523034009));
        }

        string text = value as string;
        if (text != null)
        {
            return encoding.GetByteCount(text);
        }

        byte[] bytes = value as byte[];
        if (bytes != null)
        {
            return bytes.Length;
        }

        if (value is ushort)
        {
            return 2;
        }

        if (value is uint)
        {
            return 4;
        }

        if (value is int)
        {
            return 4;
        }

        EmbeddedTextStore store = value as EmbeddedTextStore;
        if (store != null)
        {
            return store.GetLength();
        }

        throw new System.NotSupportedException(string.Format(StringTable.GetString(1523033986), (object)value.GetType().FullName));
    }

    public static byte[] ToBytes(object value)
    {
        if (value == null)
        {
            throw new System.ArgumentNullException(StringTable.GetString(1523033704));
        }

        int index;
        ushort[] values;
        byte[] result;
        string text = value as string;
        if (text != null)
        {
            return encoding.GetBytes(text);
        }

        byte[] bytes = value as byte[];
        if (bytes != null)
        {
            // The input array itself is returned, not a copy, so later changes by the caller show
            // through.
            return bytes;
        }

        values = value as ushort[];

        byte[] pair;
        if (values != null)
        {
            // Each element takes two bytes in BitConverter's machine order. On a little-endian
            // machine, {0x0102, 0x0304} becomes 02 01 04 03.
            result = new byte[values.Length * 2];
            for (index = 0; index < values.Length; index++)
            {
                pair = System.BitConverter.GetBytes(values[index]);
                result[index * 2] = pair[0];
                result[index * 2 + 1] = pair[1];
            }

            return result;
        }

        if (value is ushort)
        {
            return System.BitConverter.GetBytes((ushort)value);
        }

        if (value is uint)
        {
            return System.BitConverter.GetBytes((uint)value);
        }

        if (value is int)
        {
            return System.BitConverter.GetBytes((int)value);
        }

        EmbeddedTextStore store = value as EmbeddedTextStore;
        if (store != null)
        {
            return store.ReadBytes();
        }

        throw new System.NotSupportedException(string.Format(StringTable.GetString(1523033986), (object)value.GetType().FullName));
    }
}
