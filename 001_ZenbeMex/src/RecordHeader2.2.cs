/*
 * Parses one length-prefixed record out of a byte buffer and gives bounded access to its payload.
 * Parse checks that the record's last byte repeats its first (marker) byte. It then reads an
 * optional id table when flag 0x80 is set, followed by a 16-bit payload length. The instance's
 * read helpers take offsets relative to DataStart.
 */
using System;

internal sealed class RecordHeader2
{
    internal readonly int Marker;
    internal readonly int Version;
    internal readonly int Flags;
    internal readonly int FirstId;
    internal readonly int[] Ids;
    internal readonly int DataStart;
    internal readonly int DataEnd;
    internal readonly int DataLimit;
    private readonly byte[] data;

    private RecordHeader2(byte[] in_data, int in_marker, int in_version, int flags, int[] in_ids, int in_dataStart, int in_dataEnd, int in_dataLimit)
    {
        data = in_data;
        Marker = in_marker;
        Version = in_version;
        Flags = flags;
        Ids = in_ids;
        FirstId = ((in_ids.Length == 0) ? 0 : in_ids[0]);
        DataStart = in_dataStart;
        // Clamped so that a declared payload length never pushes DataEnd past DataLimit.
        DataEnd = Math.Min(in_dataEnd, in_dataLimit);
        DataLimit = in_dataLimit;
    }

    internal static RecordHeader2 Parse(byte[] in_data, int in_start, int in_limit, out int o_length)
    {
        // If fewer than 8 bytes remain, null is returned and o_length is the remaining byte count.
        o_length = in_limit - in_start;
        if (in_start + 8 > in_limit)
        {
            return null;
        }
        int marker = in_data[in_start];
        o_length = DocumentCompat.ReadUInt16At(in_data, in_start + 2);
        if (o_length < 8 || in_start + o_length > in_limit || in_data[in_start + o_length - 1] != marker)
        {
            throw new ZenbeMex.FileCorruptedException(StringTable2.Lookup(-2076681976));
        }
        int index;
        int count;
        int[] ids;
        // The last three bytes are excluded from the header area. For a 12-byte record at 0, end
        // is 9; with no ids the payload length is read at 5, so DataStart is 7 and DataLimit is 9.
        int end = in_start + o_length - 3;
        int flags = in_data[in_start + 4];
        int pos = in_start + 5;
        ids = new int[0];
        if ((flags & 0x80) != 0)
        {
            count = in_data[pos++];
            // An id table that does not fit leaves ids empty, but pos still skips past it, which
            // can make Parse return null below.
            if (pos + count * 2 <= end)
            {
                ids = new int[count];
                for (index = 0; index < count; index++)
                {
                    ids[index] = DocumentCompat.ReadUInt16At(in_data, pos + index * 2);
                }
            }
            pos += count * 2;
        }
        int length = ((pos + 2 <= end) ? DocumentCompat.ReadUInt16At(in_data, pos) : 0);
        pos += 2;
        if (pos > end)
        {
            return null;
        }
        return new RecordHeader2(in_data, marker, in_data[in_start + 1], flags, ids, pos, pos + length, end);
    }

    internal bool HasBytes(int in_index)
    {
        return DataStart + in_index <= DataLimit;
    }

    internal int ReadByte(int in_index)
    {
       return data[DataStart + in_index];
    }

    internal int ReadShort(int in_index)
    {
        return DocumentCompat.ReadUInt16At(data, DataStart + in_index);
    }

    internal int FindMarker(int in_marker, int in_distance)
    {
        if (!HasBytes(2))
        {
            return -1;
        }
        // The scan starts at the offset stored in the payload's first two bytes and looks for two
        // marker bytes with in_distance bytes between them. With distance 2 it matches data[p] and
        // data[p+3] and returns p+1 relative to DataStart.
        int pos = DataStart + ReadShort(0);
        while (pos + in_distance + 1 < DataEnd)
        {
            if (data[pos] == in_marker && data[pos + in_distance + 1] == in_marker)
            {
                return pos + 1 - DataStart;
            }
            pos++;
        }
        return -1;
    }

    internal int ReadOrDefault(int in_index, int in_default)
    {
        if (!HasBytes(in_index + 1))
        {
            return in_default;
        }
        return ReadByte(in_index);
    }
}
