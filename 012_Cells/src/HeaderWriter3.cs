/*
 * Builds a record of kind 2204 from a PageSetup's even-page and first-page header and footer
 * strings. Build sizes the payload, then writes a fixed part: two leading bytes, an optional
 * 16-byte view id at offset 12, the options byte at 28 and four length slots from 30. Each present
 * string is then appended through WriteString in the same order. Concat is a separate helper that
 * joins non-null strings.
 */
using System;
using System.Text;
#pragma warning disable 109,660,661 // Suppress reports of hiding inherited members
internal sealed class HeaderWriter3 : PayloadRecord
{
    internal HeaderWriter3()
    {
        SetKind((short)2204);
    }
    [Toggle(true)]
    internal void Build(PageSetup pageSetup, byte[] viewId)
    {
        int offset;
        string evenHeader = pageSetup.GetHeaderFooter(true, StringKind.Even);
        if (evenHeader == string.Empty)
        {
            evenHeader = null;
        }
        string evenFooter = pageSetup.GetHeaderFooter(false, StringKind.Even);
        if (evenFooter == string.Empty)
        {
            evenFooter = null;
        }
        string firstHeader = pageSetup.GetHeaderFooter(true, StringKind.First);
        if (firstHeader == string.Empty)
        {
            firstHeader = null;
        }
        string firstFooter = pageSetup.GetHeaderFooter(false, StringKind.First);
        if (firstFooter == string.Empty)
        {
            firstFooter = null;
        }

        // 38 covers the fixed part; each present string adds 3 bytes (2-byte length and 1 flag
        // byte) plus 2 per UTF-16 char, e.g. an even header "AB" alone gives 38 + 3 + 4 = 45.
        SetSize((short)38);
        if (evenHeader != null)
        {
            SetSize((short)(GetSize() + (short)(3 + evenHeader.Length * 2)));
        }
        if (evenFooter != null)
        {
            SetSize((short)(GetSize() + (short)(3 + evenFooter.Length * 2)));
        }
        if (firstHeader != null)
        {
            SetSize((short)(GetSize() + (short)(3 + firstHeader.Length * 2)));
        }
        if (firstFooter != null)
        {
            SetSize((short)(GetSize() + (short)(3 + firstFooter.Length * 2)));
        }
        payload = new byte[GetSize()];
        payload[0] = 156;
        payload[1] = 8;
        if (viewId != null)
        {
            System.Array.Copy(viewId, 0, payload, 12, 16);
        }
        // The options byte takes a two-byte slot at 28; the length slots follow at 30, 32, 34 and
        // 36, and the strings start at 38.
        offset = 28;
        payload[offset] = pageSetup.GetHeaderFooterOptions();
        offset += 2;
        if (evenHeader != null)
        {
            System.Array.Copy(BitConverter.GetBytes((ushort)evenHeader.Length), 0, payload, offset, 2);
        }
        offset += 2;
        if (evenFooter != null)
        {
            System.Array.Copy(BitConverter.GetBytes((ushort)evenFooter.Length), 0, payload, offset, 2);
        }
        offset += 2;
        if (firstHeader != null)
        {
            System.Array.Copy(BitConverter.GetBytes((ushort)firstHeader.Length), 0, payload, offset, 2);
        }
        offset += 2;
        if (firstFooter != null)
        {
            System.Array.Copy(BitConverter.GetBytes((ushort)firstFooter.Length), 0, payload, offset, 2);
        }
        offset += 2;
        if (evenHeader != null)
        {
            WriteString(ref offset, evenHeader);
        }
        if (evenFooter != null)
        {
            WriteString(ref offset, evenFooter);
        }
        if (firstHeader != null)
        {
            WriteString(ref offset, firstHeader);
        }
        if (firstFooter != null)
        {
            WriteString(ref offset, firstFooter);
        }
    }
    /// <summary>
    /// Writes a 2-byte length in BitConverter byte order, a flag byte of 1, then the string as
    /// UTF-16 little-endian bytes, advancing offset past all of them.
    /// </summary>
    [Toggle(true)]
    internal void WriteString(ref int offset, string text)
    {
        System.Array.Copy(BitConverter.GetBytes((ushort)text.Length), 0, payload, offset, 2);
        offset += 2;
        payload[offset] = 1;
        offset++;
        System.Array.Copy(Encoding.Unicode.GetBytes(text), 0, payload, offset, text.Length * 2);
        offset += text.Length * 2;
    }
    /// <summary>
    /// Returns the non-null parts joined; a null array, or parts that are all null or empty, gives
    /// null rather than an empty string.
    /// </summary>
    internal string Concat(string[] parts)
    {
        if (parts == null)
        {
            return null;
        }
        StringBuilder builder = new StringBuilder();
        for (int index = 0; index < parts.Length; index++)
        {
            if (parts[index] != null)
            {
                builder.Append(parts[index]);
            }
        }

        if (builder.Length == 0)
        {
            return null;
        }
        return builder.ToString();
    }
}
