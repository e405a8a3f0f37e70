/*
 * Parses, looks up and writes a segmented character-to-glyph table in the layout of
 * TrueType/OpenType cmap format 4. Read and LoadRanges fill the same parallel per-segment arrays:
 * end codes, start codes, deltas and range offsets. Read also fills a trailing glyph-id array.
 * GetGlyphIndex searches those arrays, BuildCharacterMap sends every code of every segment through
 * it, and Write emits the arrays in the order Read consumes them. Read or LoadRanges must run
 * before any lookup or Write, because the arrays start out null.
 */
using System;
using System.Collections;

[Serializable]
internal sealed class Format4CmapSubtable : CharMapFontBase
{
    private int _segmentCount;
    private int[] _endCodes;
    private int[] _startCodes;
    private int[] _idDeltas;
    private int[] _glyphIds;
    private int[] _idRangeOffsets;
    private int _language;
    internal int SearchRange;
    internal int EntrySelector;
    internal int RangeShift;
    /// <summary>
    /// AddMapping keeps the first glyph given for a code and ignores later duplicates.
    /// </summary>
    private readonly SortedList _mappings = new SortedList();

    public Format4CmapSubtable(StreamWritable record) : base(3, 1, record) { }

    public Format4CmapSubtable(ushort platformID, ushort encodingID, StreamWritable record) : base(platformID, encodingID, record) { }

    public int GetSegmentCount()
    {
        return _segmentCount;
    }

    public int[] GetEndCodes()
    {
        return _endCodes;
    }

    public int[] GetStartCodes()
    {
        return _startCodes;
    }

    [Portable(true)]
    internal override void Read(BinaryStreamReader reader)
    {
        ushort length = reader.ReadBigEndianUInt16();
        _language = reader.ReadBigEndianUInt16();
        // The stored field is twice the segment count, so it is halved here and doubled again in
        // Write.
        _segmentCount = (ushort)(reader.ReadBigEndianUInt16() / 2);
        SearchRange = reader.ReadBigEndianUInt16();
        EntrySelector = reader.ReadBigEndianUInt16();
        RangeShift = reader.ReadBigEndianUInt16();

        _endCodes = new int[_segmentCount];
        for (int i = 0; i < _endCodes.Length; i++)
            _endCodes[i] = reader.ReadBigEndianUInt16();

        // reserved padding
        reader.ReadBigEndianUInt16();

        _startCodes = new int[_segmentCount];
        _idDeltas = new int[_segmentCount];
        _idRangeOffsets = new int[_segmentCount];
        for (int i = 0; i < _startCodes.Length; i++)
            _startCodes[i] = reader.ReadBigEndianUInt16();
        for (int i = 0; i < _idDeltas.Length; i++)
            _idDeltas[i] = reader.ReadBigEndianUInt16();
        for (int i = 0; i < _idRangeOffsets.Length; i++)
            _idRangeOffsets[i] = reader.ReadBigEndianUInt16();

        // The fixed part is 16 bytes of header and reserved word plus 8 bytes per segment, and the
        // rest is 2-byte glyph ids. Example: length 56 with 4 segments gives (56 - 48) / 2 = 4
        // ids. A length shorter than the fixed part gives 0, not a negative size.
        int glyphIdCount = Math.Max(0, (length - (8 * _segmentCount + 16)) / 2);
        _glyphIds = new int[glyphIdCount];
        for (int i = 0; i < glyphIdCount; i++)
            _glyphIds[i] = reader.ReadBigEndianUInt16();

        base.Read(reader);
    }

    internal override void AddMapping(ushort code, ushort glyph)
    {
        if (!_mappings.ContainsKey(code))
            _mappings.Add(code, glyph);
    }

    internal override CharacterSet BuildCharacterMap(FrameCache cache)
    {
        var characterSet = new CharacterSet(((ResourceIndex2)GetResourceIndex()).HasEntries());
        for (int segment = 0; segment < _segmentCount; segment++)
        {
            for (int code = _startCodes[segment]; code <= _endCodes[segment]; code++)
            {
                // Code 65535 is not looked up and is recorded as glyph 0.
                int glyphIndex = code < 65535 ? GetGlyphIndex((char)code) : 0;
                OffsetPair offsets = cache.GetItem(glyphIndex);
                var info = new CharacterInfo((char)code, glyphIndex, offsets.Id, offsets.Delta);
                characterSet.AddCharacter(info);
                // A character that resolves to glyph 0 is added both as a normal character and to
                // the missing list.
                if (info.GetIndex() == 0)
                    characterSet.AddMissingCharacter(info);
            }
        }
        return characterSet;
    }

    internal override void Write(CadBinaryWriter2 writer)
    {
        writer.WriteInt16(4);
        // This is the formula Read uses to size the glyph-id array, so a written table reads back
        // with the same number of ids.
        int length = 16 + GetSegmentCount() * 8 + _glyphIds.Length * 2;
        writer.WriteInt16(length);
        writer.WriteInt16(_language);
        writer.WriteInt16(GetSegmentCount() * 2);
        writer.WriteInt16(SearchRange);
        writer.WriteInt16(EntrySelector);
        writer.WriteInt16(RangeShift);
        WriteValues(_endCodes, writer);
        // This is the reserved word between end and start codes, matching the value Read skips.
        writer.WriteInt16(0);
        WriteValues(_startCodes, writer);
        WriteValues(_idDeltas, writer);
        WriteValues(_idRangeOffsets, writer);
        WriteValues(_glyphIds, writer);
    }

    private static void WriteValues(int[] values, CadBinaryWriter2 writer)
    {
        foreach (int value in values)
            writer.WriteInt16(value);
    }

    public override int GetGlyphIndex(char character)
    {
        for (int segment = 0; segment < _segmentCount; segment++)
        {
            // End codes must ascend, so the first segment whose end is at or above the character
            // decides. If its start is also at or below the character, that segment maps it.
            // Otherwise the character falls in a gap, and the break returns 0.
            if (character <= _endCodes[segment] && _startCodes[segment] <= character)
            {
                if (_idRangeOffsets[segment] > 0)
                {
                    // The offset counts bytes from this segment's own slot in _idRangeOffsets, and
                    // _glyphIds follows that array. Halving converts bytes to entries, and
                    // subtracting the remaining slots rebases the index onto _glyphIds. Example: 3
                    // segments, segment 1, offset 6, character start+1 gives 3 + 1 - 2 = 2.
                    int index = _idRangeOffsets[segment] / 2 + (character - _startCodes[segment]) - (_segmentCount - segment);
                    if (index >= 0 && index < _glyphIds.Length)
                        return _glyphIds[index] != 0 ? (_glyphIds[index] + _idDeltas[segment]) % 65536 : 0;
                }
                else
                {
                    // Deltas are read as unsigned 16-bit, so the modulo wraps them. Example: delta
                    // 65533 with character 65 gives 65598 % 65536 = 62, the same as subtracting 3.
                    return (_idDeltas[segment] + character) % 65536;
                }
            }
            else if (character <= _endCodes[segment])
            {
                break;
            }
        }
        return 0;
    }

    internal void LoadRanges(SortedKeyValueList ranges)
    {
        // Ranges must hold at least one entry, and the checks below require the last one to map
        // 65535 to 0.
        int last = ranges.GetCount() - 1;
        if (ranges.GetKeyAt(last) != 65535)
            throw new InvalidOperationException(ResourceStrings2.GetString(-923522663));
        if ((int)ranges.GetValueAt(last) != 0)
            throw new InvalidOperationException(ResourceStrings2.GetString(-923522770));

        _segmentCount = (ushort)ranges.GetCount();
        // SearchRange is twice the largest power of two not above the segment count. Example: 5
        // segments gives 2 << 2 = 8, then EntrySelector log2(4) = 2 and RangeShift 10 - 8 = 2.
        SearchRange = 2 << (int)Math.Floor(Math.Log(_segmentCount) / Math.Log(2d));
        EntrySelector = (int)(Math.Log(SearchRange / 2d) / Math.Log(2d));
        RangeShift = 2 * _segmentCount - SearchRange;

        _endCodes = new int[_segmentCount];
        _startCodes = new int[_segmentCount];
        _idDeltas = new int[_segmentCount];
        _idRangeOffsets = new int[_segmentCount];
        // Each segment covers one code and uses only its delta, so range offsets stay 0 and no
        // glyph ids are needed.
        _glyphIds = new int[0];

        for (int i = 0; i < ranges.GetCount(); i++)
        {
            int code = ranges.GetKeyAt(i);
            int glyph = (int)ranges.GetValueAt(i);
            _endCodes[i] = code;
            _startCodes[i] = code;
            // Storing glyph - code makes GetGlyphIndex's delta + code return exactly the glyph.
            _idDeltas[i] = glyph - code;
        }
    }
}
