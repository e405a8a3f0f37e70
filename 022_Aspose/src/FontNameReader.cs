/*
 * Extracts a path string from a byte block. It first checks a big-endian length at offset 4 and
 * version 2 at offset 6. It then walks tagged records from offset 150, keeping tag 18 as path and
 * tag 19 as volumePath, and joins them. Short, wrong-version or malformed input yields an empty
 * string rather than an exception.
 */
using System;
using System.Text;

internal sealed class FontNameReader
{
    public static void ReadFontNames(byte[] data, out string name)
    {
        name = string.Empty;
        // Blocks under 150 bytes are rejected, which also keeps the header reads at offsets 4–7 in
        // range.
        if (data == null || data.Length < 150)
        {
            return;
        }
        string parsed;
        ParseRecords(data, out parsed);
        name = parsed;
    }

    private static void ParseRecords(byte[] data, out string name)
    {
        name = string.Empty;
        int declaredLength = ReadUInt16(data, 4);
        int version = ReadUInt16(data, 6);
        if (version != 2 || declaredLength < 150)
        {
            name = string.Empty;
            return;
        }
        // The declared length is clamped to the real array size, so records never read past the
        // array.
        int end = Math.Min(declaredLength, data.Length);
        string path = string.Empty;
        string volumePath = string.Empty;
        int offset = 150;
        // Each record is a signed 16-bit tag, an unsigned 16-bit length and a payload padded to an
        // even size. For example, tag 18 with length 5 at offset 150 has its payload at 154–158,
        // and the next record starts at 160.
        while (offset + 4 <= end)
        {
            int tag = ReadInt16(data, offset);
            int length = ReadUInt16(data, offset + 2);
            offset += 4;
            // A tag of 0xFFFF (read as −1) ends the walk, and so does a length that runs past end.
            if (tag == -1 || length > end - offset)
            {
                break;
            }
            switch (tag)
            {
            case 18:
                path = ReadText(data, offset, length);
                break;
            case 19:
                volumePath = ReadText(data, offset, length);
                break;
            }
            offset += length;
            if ((length & 1) != 0 && offset < end)
            {
                offset++;
            }
        }
        name = CombinePath(path, volumePath);
    }

    /// <summary>
    /// Invalid ranges give an empty string. Trailing NUL padding is removed from the UTF-8 text.
    /// </summary>
    private static string ReadText(byte[] data, int offset, int length)
    {
        if (length <= 0 || offset < 0 || offset + length > data.Length)
        {
            return string.Empty;
        }
        string text = Encoding.UTF8.GetString(data, offset, length);
        return text.TrimEnd('\0');
    }

    /// <summary>
    /// Backslashes become slashes. A path starting with '/' is returned unchanged. Otherwise the
    /// path is joined after a fixed StringTable separator, preceded by volumePath with its trailing
    /// slashes removed when that is non-empty.
    /// </summary>
    private static string CombinePath(string path, string volumePath)
    {
        if (!string.IsNullOrEmpty(path))
        {
            path = path.Replace('\\', '/');
            if (path.Length > 0 && path[0] == '/')
            {
                return path;
            }
            string relative = path.TrimStart('/');
            if (string.IsNullOrEmpty(volumePath))
            {
                return StringTable.DecodeString(2109493067) + relative;
            }
            volumePath = volumePath.Replace('\\', '/').TrimEnd('/');
            if (volumePath.Length == 0)
            {
                return StringTable.DecodeString(2109493067) + relative;
            }
            return volumePath + StringTable.DecodeString(2109493067) + relative;
        }
        return string.Empty;
    }

    private static int ReadUInt16(byte[] data, int offset)
    {
        return (data[offset] << 8) | data[offset + 1];
    }

    private static int ReadInt16(byte[] data, int offset)
    {
        // Sign-extends the 16-bit value, so 0xFFFF becomes −1, which is the value the record loop
        // checks.
        return (short)ReadUInt16(data, offset);
    }
}
