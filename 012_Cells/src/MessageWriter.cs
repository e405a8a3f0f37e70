/*
 * Serializes a CellStyleRecord into the bodyBytes of a record with typeCode 415. BuildData first
 * sums the exact byte count. It then writes the header, two flag-and-mask groups, two one-byte
 * values and the length-prefixed strings and byte blocks at a running offset, in the order the
 * size was summed. Bytes not written stay zero, since a new byte array is zero-filled.
 */
using System;

internal sealed class MessageWriter : RecordBase3
{
    [Tracked]
    private Workbook workbook;
    [Tracked]
    private CellStyleRecord record;

    /// <summary>
    /// Both fields must be set before BuildData, which reads record.
    /// </summary>
    internal MessageWriter(CellStyleRecord styleRecord, Workbook owner)
    {
        workbook = owner;
        record = styleRecord;
        BuildData();
        typeCode = 415;
    }
    private void BuildData()
    {
        // 37 fixed bytes, then buki with a 4-byte prefix and two bytes per char, then each byte
        // block or 8 bytes when null, and each nullable string via GetStringSize. E.g. buki "ab"
        // adds 4 + 2 * 2 = 8; buki must be non-null because its Length is read directly.
        int size = 37;
        size = size + 4 + record.buki.Length * 2;
        if (record.bujm == null) size += 8;
        else size += record.bujm.Length;
        size += GetStringSize(record.bujs);
        size += GetStringSize(record.buju);
        size += GetStringSize(record.bujw);
        size += GetStringSize(record.bukl);
        size += GetStringSize(record.bujq);
        if (record.bujl == null) size += 8;
        else size += record.bujl.Length;
        size += GetStringSize(record.bujt);
        size += GetStringSize(record.bujv);
        size += GetStringSize(record.bujx);
        size += GetStringSize(record.bukm);
        size += GetStringSize(record.bujr);
        bodyBytes = new byte[size];
        HeaderWriter4 header = new HeaderWriter4(record);
        // xex writes the header into the start of the array and returns where the next field goes.
        int offset = header.xex(bodyBytes);
        // Only the first two bytes of each BitConverter result are copied, which keeps the low 16
        // bits on a little-endian machine.
        Array.Copy(BitConverter.GetBytes(record.bukh), 0, bodyBytes, offset, 2);
        offset += 2;
        int flags = 0;
        if (record.bujy) flags |= 1;
        if (record.bujz) flags |= 2;
        bodyBytes[offset] = (byte)flags;
        offset++;
        // Writes 9, then skips one byte, which stays zero.
        bodyBytes[offset] = 9;
        offset += 2;
        // First group word: bit 1 from bukb, bukr() shifted left by 2 and cut to 8 bits, bukt()
        // from bit 8, and bit 0 when any of the group's five strings is non-empty. The mask has
        // bit 0 from bukf and bits 1 to 5 for bujs, buju, bujw, bukl and bujq in that order.
        flags = 0;
        if (record.bukb) flags |= 2;
        flags |= (byte)(record.bukr() << 2);
        flags |= record.bukt() << 8;
        int mask = 0;
        if (record.bukf) mask |= 1;
        if (!string.IsNullOrEmpty(record.bujs))
        {
            mask |= 2;
            flags |= 1;
        }
        if (!string.IsNullOrEmpty(record.buju))
        {
            mask |= 4;
            flags |= 1;
        }
        if (!string.IsNullOrEmpty(record.bujw))
        {
            mask |= 8;
            flags |= 1;
        }
        if (!string.IsNullOrEmpty(record.bukl))
        {
            mask |= 16;
            flags |= 1;
        }
        if (!string.IsNullOrEmpty(record.bujq))
        {
            mask |= 32;
            flags |= 1;
        }
        Array.Copy(BitConverter.GetBytes(flags), 0, bodyBytes, offset, 2);
        offset += 2;
        Array.Copy(BitConverter.GetBytes(mask), 0, bodyBytes, offset, 2);
        offset += 2;
        // Two bytes between the groups are left zero.
        offset += 2;
        // Second group, same layout, from bukc, buks(), bukv(), bukg and the strings bujt, bujv,
        // bujx, bukm, bujr.
        flags = 0;
        if (record.bukc) flags |= 2;
        flags |= (byte)(record.buks() << 2);
        flags |= record.bukv() << 8;
        mask = 0;
        if (record.bukg) mask |= 1;
        if (!string.IsNullOrEmpty(record.bujt))
        {
            mask |= 2;
            flags |= 1;
        }
        if (!string.IsNullOrEmpty(record.bujv))
        {
            mask |= 4;
            flags |= 1;
        }
        if (record.bujx != null && record.bujx != string.Empty)
        {
            mask |= 8;
            flags |= 1;
        }
        if (!string.IsNullOrEmpty(record.bukm))
        {
            mask |= 16;
            flags |= 1;
        }
        if (!string.IsNullOrEmpty(record.bujr))
        {
            mask |= 32;
            flags |= 1;
        }
        Array.Copy(BitConverter.GetBytes(flags), 0, bodyBytes, offset, 2);
        offset += 2;
        Array.Copy(BitConverter.GetBytes(mask), 0, bodyBytes, offset, 2);
        offset += 2;
        // bukr() and buks() are stored again as single bytes, each followed by three zero bytes.
        bodyBytes[offset] = record.bukr();
        offset += 4;
        bodyBytes[offset] = record.buks();
        offset += 4;
        BinaryCodec.WriteString(bodyBytes, offset, record.buki);
        offset += 4 + record.buki.Length * 2;
        // A null block still takes 8 zero bytes, matching the 8 added to the size.
        if (record.bujm != null)
        {
            Array.Copy(record.bujm, 0, bodyBytes, offset, record.bujm.Length);
            offset += record.bujm.Length;
        }
        else
            offset += 8;
        // Each string advance is 4 plus 2 per char, with null counted as no chars, so an empty
        // string still takes its 4-byte prefix.
        BinaryCodec.WriteNullableString(bodyBytes, offset, record.bujs);
        offset += 4 + (record.bujs == null ? 0 : record.bujs.Length * 2);
        BinaryCodec.WriteNullableString(bodyBytes, offset, record.buju);
        offset += 4 + (record.buju == null ? 0 : record.buju.Length * 2);
        BinaryCodec.WriteNullableString(bodyBytes, offset, record.bujw);
        offset += 4 + (record.bujw == null ? 0 : record.bujw.Length * 2);
        BinaryCodec.WriteNullableString(bodyBytes, offset, record.bukl);
        offset += 4 + (record.bukl == null ? 0 : record.bukl.Length * 2);
        BinaryCodec.WriteNullableString(bodyBytes, offset, record.bujq);
        offset += 4 + (record.bujq == null ? 0 : record.bujq.Length * 2);
        if (record.bujl != null)
        {
            Array.Copy(record.bujl, 0, bodyBytes, offset, record.bujl.Length);
            offset += record.bujl.Length;
        }
        else
            offset += 8;
        BinaryCodec.WriteNullableString(bodyBytes, offset, record.bujt);
        offset += 4 + (record.bujt == null ? 0 : record.bujt.Length * 2);
        BinaryCodec.WriteNullableString(bodyBytes, offset, record.bujv);
        offset += 4 + (record.bujv == null ? 0 : record.bujv.Length * 2);
        BinaryCodec.WriteNullableString(bodyBytes, offset, record.bujx);
        offset += 4 + (record.bujx == null ? 0 : record.bujx.Length * 2);
        BinaryCodec.WriteNullableString(bodyBytes, offset, record.bukm);
        offset += 4 + (record.bukm == null ? 0 : record.bukm.Length * 2);
        BinaryCodec.WriteNullableString(bodyBytes, offset, record.bujr);
        offset += 4 + (record.bujr == null ? 0 : record.bujr.Length * 2);
    }
    /// <summary>
    /// A 4-byte length prefix plus two bytes per UTF-16 char: "abc" needs 10 and null needs 4.
    /// </summary>
    private int GetStringSize(string text)
    {
        int size = 4;
        size = size + (text == null ? 0 : text.Length * 2);
        return size;
    }
}
