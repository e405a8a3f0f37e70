/*
 * Loads and re-emits a CID-keyed CFF font. The constructor follows offsets in the top dictionary
 * to read the FdSelect table, an index of font dictionaries, each one's private dictionary and its
 * optional local subroutines. These are kept in three arrays aligned by position. Writing removes
 * entries, recomputes every offset from serialized lengths, then writes the sections in the same
 * order the offsets were laid out. Every glyph is kept.
 */
using System.Collections.Generic;

internal sealed class CffFont : CffSubsetFont
{
    private readonly FdSelect _fdSelect;
    private readonly SlotStore[] _fdArrayDictionaries;
    private readonly SlotStore[] _fdArrayPrivateDictionaries;
    private readonly ByteSegmentTable[] _localSubrs;

    public CffFont(BinaryOffsetReader input, BinaryPayload2 header, ByteSegmentTable nameIndex, SlotStore topDictionary, ByteSegmentTable stringIndex, ByteSegmentTable globalSubrs, ByteSegmentTable charStrings, CffCharset charset) : base(header, nameIndex, topDictionary, stringIndex, globalSubrs, charStrings, charset)
    {
        // Both offsets locate data read below, so a zero in either one stops construction.
        if (topDictionary.GetSlot1237() == 0 || topDictionary.GetSlot1236() == 0)
            throw new System.InvalidOperationException("Invalid CFF data.");

        input.SeekRelative(topDictionary.GetSlot1237());
        // The glyph count handed to FdSelect is the number of entries in the charstring index.
        _fdSelect = FdSelect.Read(input, charStrings.GetCount());

        input.SeekRelative(topDictionary.GetSlot1236());
        var indexData = input.CreateLookup();
        this._fdArrayDictionaries = new SlotStore[indexData.GetCount()];
        this._fdArrayPrivateDictionaries = new SlotStore[indexData.GetCount()];
        this._localSubrs = new ByteSegmentTable[indexData.GetCount()];
        for (var i = 0; i < indexData.GetCount(); i++)
        {
            var fontDictionary = DictionaryCodec.Decode(indexData.GetItem(i));
            this._fdArrayDictionaries[i] = fontDictionary;
            if (fontDictionary.GetSlot18First() == 0)
                throw new System.InvalidOperationException("Invalid CFF data.");

            input.SeekRelative(fontDictionary.GetSlot18First());
            // The private dictionary starts at GetSlot18First and spans GetSlot18Base bytes.
            var privateDictionary = DictionaryCodec.Decode(input.ReadBytes(fontDictionary.GetSlot18Base()));
            this._fdArrayPrivateDictionaries[i] = privateDictionary;
            if (privateDictionary.GetSlot19() != 0)
            {
                // The GetSlot19 value is added to the private dictionary's start, so it is
                // relative to that dictionary and not to the font.
                input.SeekRelative(fontDictionary.GetSlot18First() + privateDictionary.GetSlot19());
                this._localSubrs[i] = input.CreateLookup();
            }
            else
                this._localSubrs[i] = null;
        }
    }

    protected override SortedValueList<int> SelectGlyphs(SortedValueList<int> glyphIds)
    {
        var longs = glyphIds;
        return longs;
    }

    public override void WriteCompactFontFormatData(BigEndianWriter writer)
    {
        // Order matters: offsets are derived from serialized lengths, so entries must be removed
        // first, and writing relies on the offsets just set.
        this.RemoveUnusedEntries();
        this.CalculateOffsets();
        this.WriteData(writer);
    }

    public override bool IsCidFont => true;

    private void RemoveUnusedEntries()
    {
        TopDict.RemoveSlot16();
        TopDict.RemoveSlot18();
        if (GetCharset() == null)
            TopDict.RemoveSlot15();

        for (var i = 0; i < _fdArrayDictionaries.Length; i++)
        {
            _fdArrayDictionaries[i].RemoveSlot15();
            _fdArrayDictionaries[i].RemoveSlot16();
            // A private dictionary with no local subroutines loses its GetSlot19 entry, so no
            // offset is kept for subroutines that are not written.
            if (_localSubrs[i] == null)
                _fdArrayPrivateDictionaries[i].RemoveSlot19();
        }
    }

    private void CalculateOffsets()
    {
        var topDictionaryLength = TopDict.GetSerializedLength();
        var topDictionaryIndexLength = ByteSegmentTable.CalculateSize(1, topDictionaryLength);
        // offset is the byte position just past the global subroutine index, which is where the
        // charset goes.
        var offset = Header.PayloadLength() + NameIndex.EncodedLength() + topDictionaryIndexLength + StringIndex.EncodedLength() + GlobalSubrIndex.EncodedLength();
        var charsetLength = 0;
        if (GetCharset() != null)
        {
            TopDict.SetSlot15(offset);
            charsetLength = GetCharset().GetDataLength();
        }

        // Sections follow back to back: charset, FdSelect, charstring index, then the font
        // dictionary index. For example, a charset at 500 with length 20 and a 30-byte FdSelect
        // put FdSelect at 520 and the charstrings at 550.
        TopDict.SetSlot1237(offset + charsetLength);
        TopDict.SetSlot17(TopDict.GetSlot1237() + _fdSelect.GetLength());
        TopDict.SetSlot1236(TopDict.GetSlot17() + GetCharStringIndex().EncodedLength());

        var fontDictionariesLength = 0;
        for (var i = 0; i < _fdArrayDictionaries.Length; i++)
            fontDictionariesLength += _fdArrayDictionaries[i].GetSerializedLength();

        var fontDictionaryIndexLength = ByteSegmentTable.CalculateSize(_fdArrayDictionaries.Length, fontDictionariesLength);
        var position = TopDict.GetSlot1236() + fontDictionaryIndexLength;
        for (var i = 0; i < _fdArrayDictionaries.Length; i++)
        {
            _fdArrayDictionaries[i].SetSlot18Second(position);
            var privateLength = _fdArrayPrivateDictionaries[i].GetSerializedLength();
            _fdArrayDictionaries[i].SetSlot18First(privateLength);
            var subrsLength = 0;
            if (_localSubrs[i] != null)
            {
                // Storing the private dictionary's own length as the subroutine offset puts the
                // local subroutines directly after it, matching the relative offset read in the
                // constructor.
                _fdArrayPrivateDictionaries[i].SetSlot19(privateLength);
                subrsLength = _localSubrs[i].EncodedLength();
            }
            // For example, a 40-byte private dictionary with a 100-byte subroutine index moves the
            // next private dictionary 140 bytes further on.
            position += privateLength + subrsLength;
        }
    }

    private void WriteData(BigEndianWriter writer)
    {
        var dataWriter = new OffsetWriter(writer);
        Header.WritePayload(dataWriter);
        NameIndex.Write(dataWriter);
        this.WriteIndexes(dataWriter);
        StringIndex.Write(dataWriter);
        GlobalSubrIndex.Write(dataWriter);
        if (GetCharset() != null)
            GetCharset().WriteTo(dataWriter);

        _fdSelect.Write(dataWriter);
        GetCharStringIndex().Write(dataWriter);
        this.WriteFontDictIndex(dataWriter);
        for (var i = 0; i < _fdArrayPrivateDictionaries.Length; i++)
        {
            _fdArrayPrivateDictionaries[i].WriteTo(writer);
            if (_localSubrs[i] != null)
                _localSubrs[i].Write(dataWriter);
        }
    }

    private void WriteFontDictIndex(OffsetWriter writer)
    {
        var arrayCodes = new List<byte[]>();
        for (var j = 0; j < _fdArrayDictionaries.Length; j++)
        {
            arrayCodes.Add(_fdArrayDictionaries[j].Serialize());
        }
        var index = new ByteSegmentTable(arrayCodes);
        index.Write(writer);
    }
}
