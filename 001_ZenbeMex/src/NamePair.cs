/*
 * Pulls two zero-terminated strings out of a byte blob, each located by an Int32 index stored in a
 * separate header array, and keeps them lowercased as a pair; Create returns null when either
 * array is null.
 */
using System;
using System.Text;

internal sealed class NamePair
{
    private readonly String m_string1;
    private readonly String m_string2;

    private NamePair(String string1, String string2)
    {
        m_string1 = string1;
        m_string2 = string2;
    }

    internal static NamePair Create(byte[] data, byte[] md5Blob, Encoding encoding)
    {
        if (data == null || md5Blob == null)
        {
            return null;
        }

        // The secondary string comes from header offset 0x68 and the primary from 0x60; both are
        // lowercased with invariant culture.
        String password = ReadString(data, md5Blob, 0x68, encoding);
        password = password.ToLowerInvariant();
        return new NamePair(ReadString(data, md5Blob, 0x60, encoding).ToLowerInvariant(), password);
    }

    internal String GetPrimaryName()
    {
        return m_string1;
    }

    internal String GetSecondaryName()
    {
        return m_string2;
    }

    private static String ReadString(byte[] data, byte[] md5Blob, int offset, Encoding encoding)
    {
        // The index is read at offset + 8, so offsets 0x60 and 0x68 use the Int32s at 0x68 and
        // 0x70. The scan ends at the first zero byte or at the blob's end, e.g. pos = 10 with a
        // zero at 14 decodes four bytes.
        Int32 pos = BitConverter.ToInt32(data, offset + 8);
        Int32 end = pos;

        for (; (end < md5Blob.Length) && md5Blob[end] != 0; end++);

        return encoding.GetString(md5Blob, pos, end - pos);
    }
}
