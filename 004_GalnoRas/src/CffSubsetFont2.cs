/*
 * Builds and writes a non-CID CFF font subset. The constructor reads the private dictionary, and
 * the local subroutines when present, from offsets held in the top dictionary. SelectGlyphs can
 * widen the chosen glyph set with the glyphs that an accented charstring refers to. Write runs
 * three steps in a fixed order: PrepareDictionaries drops slots for absent parts, UpdateOffsets
 * recomputes offsets from encoded sizes, and WriteFont emits the parts in the order those offsets
 * assume.
 */
using System;

internal sealed class CffSubsetFont2 : CffSubsetFont
{
    private readonly SlotStore privateDict;
    private readonly ByteSegmentTable localSubrs;
    private readonly ValueSource encoding;

    public CffSubsetFont2(BinaryOffsetReader reader, BinaryPayload2 header, ByteSegmentTable nameIndex, SlotStore topDict, ByteSegmentTable stringIndex, ByteSegmentTable globalSubrIndex, ByteSegmentTable charStringIndex, CffCharset charset, ValueSource encoding) : base(header, nameIndex, topDict, stringIndex, globalSubrIndex, charStringIndex, charset)
    {
        this.encoding = encoding;
        // A zero GetSlot18First is rejected as invalid data; otherwise it serves as the seek
        // offset here and as the base for the local subroutine offset below.
        if (topDict.GetSlot18First() == 0)
        {
            throw new InvalidOperationException("Invalid CFF data.");
        }
        reader.SeekRelative(topDict.GetSlot18First());
        byte[] data = reader.ReadBytes(topDict.GetSlot18Base());
        privateDict = DictionaryCodec.Decode(data);
        // Local subroutines are found at GetSlot18First plus GetSlot19; when GetSlot19 is zero,
        // localSubrs stays null, and later methods check for that.
        if (privateDict.GetSlot19() != 0)
        {
            reader.SeekRelative(topDict.GetSlot18First() + privateDict.GetSlot19());
            localSubrs = reader.CreateLookup();
        }
    }

    protected override SortedValueList<int> SelectGlyphs(SortedValueList<int> glyphs)
    {
        // Accent expansion only happens when GetSlot1206Third is 2; otherwise the caller's list is
        // returned as the same instance.
        if (TopDict.GetSlot1206Third() != 2)
        {
            return glyphs;
        }
        SortedValueList<int> result = new SortedValueList<int>(glyphs);
        // The loop walks the original list, so glyphs added to the copy are not themselves
        // executed and expanded.
        for (int i = 0; i < glyphs.Count(); i++)
        {
            int glyph = glyphs.KeyAt(i);
            GlyphProcessor processor = new GlyphProcessor(GetCharStringIndex().GetItem(glyph), localSubrs, GlobalSubrIndex);
            processor.Execute();
            if (processor.HasAccent())
            {
                AddGlyphsForCode(processor.GetBaseCode(), result);
                AddGlyphsForCode(processor.GetAccentCode(), result);
            }
        }
        return result;
    }

    private void AddGlyphsForCode(int code, SortedValueList<int> glyphs)
    {
        // A code of 0 adds nothing. Any other code is matched by a linear scan of the charset, and
        // each glyph whose value equals it is stored in the result under its own key.
        if (code == 0)
        {
            return;
        }
        for (int i = 0; i < GetCharset().GetGlyphs().Count(); i++)
        {
            if (GetCharset().GetGlyphs().ValueAt(i) == code)
            {
                glyphs[GetCharset().GetGlyphs().KeyAt(i)] = GetCharset().GetGlyphs().KeyAt(i);
            }
        }
    }

    public override void Write(BigEndianWriter writer)
    {
        // PrepareDictionaries must come first because removing slots changes the serialized
        // lengths that UpdateOffsets measures.
        PrepareDictionaries();
        UpdateOffsets();
        WriteFont(writer);
    }

    public override bool IsCidFont
    {
        get
        {
            return false;
        }
    }

    private void PrepareDictionaries()
    {
        TopDict.SetSlot16(0);
        if (GetCharset() == null)
        {
            TopDict.RemoveSlot15();
        }
        if (localSubrs == null)
        {
            privateDict.RemoveSlot18();
        }
    }

    private void UpdateOffsets()
    {
        int encodingOffset, charsetOffset, charsetLength;
        int topDictLength = TopDict.GetSerializedLength();
        int topDictIndexLength = ByteSegmentTable.CalculateSize(1, topDictLength);
        // Example: header 4, name index 10, top dict index 30, string index 20 and global subrs 5
        // give an encoding offset of 69. An encoding tag of 2 puts the charset at 71, an 8-byte
        // charset sets slot 17 to 79, and a 200-byte charstring index passes 279 to
        // SetSlot18Second.
        encodingOffset = Header.PayloadLength() + NameIndex.EncodedLength() + topDictIndexLength + StringIndex.EncodedLength() + GlobalSubrIndex.EncodedLength();
        TopDict.SetSlot16(encoding.SetTag(encodingOffset));
        charsetOffset = encodingOffset + encoding.GetTag();
        charsetLength = 0;
        if (GetCharset() != null)
        {
            TopDict.SetSlot15(charsetOffset);
            charsetLength = GetCharset().GetDataLength();
        }
        TopDict.SetSlot17(charsetOffset + charsetLength);
        TopDict.SetSlot18Second(TopDict.GetSlot17() + GetCharStringIndex().EncodedLength());
        TopDict.SetSlot18First(privateDict.GetSerializedLength());
        if (localSubrs != null)
        {
            privateDict.SetSlot19(TopDict.GetSlot18Base());
        }
    }

    private void WriteFont(BigEndianWriter writer)
    {
        OffsetWriter output = new OffsetWriter(writer);
        Header.WritePayload(output);
        NameIndex.Write(output);
        this.WriteIndexes(output);
        StringIndex.Write(output);
        GlobalSubrIndex.Write(output);
        encoding.SetValue(output);
        if (GetCharset() != null)
        {
            GetCharset().WriteTo(output);
        }
        GetCharStringIndex().Write(output);
        privateDict.WriteTo(writer);
        if (localSubrs != null)
        {
            localSubrs.Write(output);
        }
    }
}
