/*
 * Compresses the source buffer into a byte list through Compress. Compress clears the output and
 * calls Encode. Encode scans positions and asks TryFindMatch, which hashes four bytes into a
 * shared 32768-slot table of last-seen positions, for an earlier run of at least three equal
 * bytes. A match is written only once the literal run after it is known, because WriteMatch packs
 * a literal count below 4 into its own first byte. The literals then follow through WriteLiterals.
 * Every stream ends with the bytes 17, 0, 0, even for an empty source.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Compresses a byte buffer with the LZ77 variant used in DWG sections.
/// </summary>
internal sealed class LzEncoder
{
    private byte[] _source;
    private List<byte> _output;
    /// <summary>
    /// This field is never assigned, so it stays 0 and all positions are plain indexes into the
    /// source.
    /// </summary>
    private readonly int _startOffset;
    private int _current;
    private int _literalStart;
    private int _end;
    /// <summary>
    /// Scanning starts four bytes in, so the first literal run is always at least four bytes long
    /// whenever any match is found.
    /// </summary>
    private readonly int _minOffset = 4;
    /// <summary>
    /// Each slot holds the last position whose hash fell there, or -1 when empty; ResetHashTable
    /// restores -1 before every encode.
    /// </summary>
    private readonly int[] _hashTable = new int[32768];

    public LzEncoder(byte[] source)
    {
        SetSource(source);
        SetOutput(new List<byte>());
    }

    private byte[] GetSource()
    {
        return _source;
    }

    private void SetSource(byte[] source)
    {
        _source = source;
    }

    private List<byte> GetOutput()
    {
        return _output;
    }

    private void SetOutput(List<byte> output)
    {
        _output = output;
    }

    public byte[] Compress()
    {
        // Clearing first makes a second Compress call return the same bytes instead of appending
        // to the earlier result.
        GetOutput().Clear();
        Encode();
        return GetOutput().ToArray();
    }

    private void Encode()
    {
        ResetHashTable();
        _end = _startOffset + GetSource().Length;
        _literalStart = _startOffset;
        _current = _startOffset + _minOffset;
        int literalCount;
        int previousLength = 0;
        int previousOffset = 0;
        int matchLength = 0;
        int matchOffset = 0;
        literalCount = 0;
        // Stopping 19 bytes before the end keeps TryFindMatch's reads at _current + 3 inside the
        // buffer. It also leaves the tail as literals, so a source of 23 bytes or fewer is written
        // entirely as literals.
        while (_current < _end - 19)
        {
            if (!TryFindMatch(ref matchLength, ref matchOffset))
            {
                _current++;
            }
            else
            {
                // The previous match is written only now, when the literal count that follows it
                // is known. WriteLiterals must run before _literalStart moves, because it reads
                // from there.
                literalCount = _current - _literalStart;
                if (previousLength != 0)
                {
                    WriteMatch(previousOffset, previousLength, literalCount);
                }

                WriteLiterals(literalCount);
                _current += matchLength;
                _literalStart = _current;
                previousLength = matchLength;
                previousOffset = matchOffset;
            }
        }

        // After the loop, the last pending match and all bytes from _literalStart to the end are
        // flushed the same way.
        literalCount = _end - _literalStart;
        if (previousLength != 0)
        {
            WriteMatch(previousOffset, previousLength, literalCount);
        }

        WriteLiterals(literalCount);
        GetOutput().Add((byte)17);
        GetOutput().Add((byte)0);
        GetOutput().Add((byte)0);
    }

    private void ResetHashTable()
    {
        for (int index = _hashTable.Length - 1; index >= 0; index--)
        {
            _hashTable[index] = -1;
        }
    }

    /// <summary>
    /// Emits one zero byte per 255 taken off, then the remainder, so 600 becomes 0, 0, 90.
    /// </summary>
    private void WriteLongLength(int length)
    {
        if (length <= 0)
        {
            throw new ArgumentException();
        }

        while (length > 255)
        {
            length -= 255;
            GetOutput().Add((byte)0);
        }

        GetOutput().Add((byte)length);
    }

    private void WriteOpcode(int opcode, int length, int threshold)
    {
        if (length <= 0)
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923297910));
        }

        if (threshold <= 0)
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923297976));
        }

        // A length that fits is folded into the opcode as length minus 2. A larger one gets the
        // bare opcode followed by the long length of length minus threshold. For example, literal
        // count 10 calls with length 9 and becomes the single byte 7, while count 30 becomes 0
        // followed by 12.
        if (length <= threshold)
        {
            opcode |= length - 2;
            GetOutput().Add((byte)opcode);
            return;
        }

        GetOutput().Add((byte)opcode);
        WriteLongLength(length - threshold);
    }

    private void WriteLiterals(int count)
    {
        if (count <= 0)
        {
            return;
        }

        // Counts from 1 to 3 get no opcode of their own. After a match, WriteMatch has already put
        // such a count in the low bits of its first byte.
        if (count > 3)
        {
            WriteOpcode(0, count - 1, 17);
        }

        int index = _literalStart;
        for (int written = 0; written < count; written++)
        {
            GetOutput().Add(GetSource()[index]);
            index++;
        }
    }

    private void WriteMatch(int offset, int length, int literalCount)
    {
        int firstByte;
        int secondByte;
        // Long matches (15 or more) and matches farther than 1024 bytes use an opcode plus two
        // offset bytes. The byte cast keeps only the low six bits of (offset & 255) << 2, and the
        // second byte carries offset >> 6. In the far form, bit 14 of the reduced offset goes into
        // the opcode through (offset >> 11) & 8.
        if (length >= 15 || offset > 1024)
        {
            if (offset <= 16384)
            {
                offset--;
                WriteOpcode(32, length, 33);
            }
            else
            {
                offset -= 16384;
                WriteOpcode(16 | ((offset >> 11) & 8), length, 9);
            }

            firstByte = (offset & 255) << 2;
            secondByte = offset >> 6;
        }
        else
        {
            // Short form example: length 5, offset 100, literal count 2 gives the first byte (6 <<
            // 4) | (3 << 2) | 2 = 110 and the second byte 99 >> 2 = 24.
            offset--;
            firstByte = ((length + 1) << 4) | ((offset & 3) << 2);
            secondByte = offset >> 2;
        }

        if (literalCount < 4)
        {
            firstByte |= literalCount;
        }

        GetOutput().Add((byte)firstByte);
        GetOutput().Add((byte)secondByte);
    }

    private bool TryFindMatch(ref int matchLength, ref int matchOffset)
    {
        matchLength = 0;
        byte[] data = GetSource();
        // The first four bytes at _current are mixed and masked to a 15-bit slot, so different
        // byte runs can share a slot; the byte comparisons below decide the real match.
        int hash = ((data[_current + 3] << 6 ^ data[_current + 2]) << 5 ^ data[_current + 1]) << 5 ^ data[_current];
        int slot = (hash + (hash >> 5)) & 32767;
        int candidate = _hashTable[slot];
        matchOffset = _current - candidate;
        // An empty slot (-1) fails the start check. Distances above 49151 are rejected because
        // WriteMatch cannot encode them.
        if (candidate >= _startOffset && matchOffset <= 49151)
        {
            // For a far candidate whose fourth byte differs, a second slot derived from the first
            // is tried. If that one also fails, the current position is stored only in that second
            // slot.
            if (matchOffset > 1024 && data[_current + 3] != data[candidate + 3])
            {
                slot = (slot & 2047) ^ 16415;
                candidate = _hashTable[slot];
                matchOffset = _current - candidate;
                if (candidate < _startOffset || matchOffset > 49151 || (matchOffset > 1024 && data[_current + 3] != data[candidate + 3]))
                {
                    _hashTable[slot] = _current;
                    return false;
                }
            }

            if (data[_current] == data[candidate] && data[_current + 1] == data[candidate + 1] && data[_current + 2] == data[candidate + 2])
            {
                matchLength = 3;
                int matchIndex = candidate + 3;
                int currentIndex = _current + 3;
                // The match grows one byte at a time until the data differs or the scan reaches
                // the end of the source.
                while (currentIndex < _end && data[matchIndex++] == data[currentIndex++])
                {
                    matchLength++;
                }
            }
        }

        // The slot always ends up holding the current position, so later lookups find the nearest
        // earlier occurrence.
        _hashTable[slot] = _current;
        return matchLength >= 3;
    }
}
