/*
 * Reads a single-font CFF table, lets callers drop unused glyphs and rename the font, and leaves
 * writing to a subclass. Parse walks the data in order: header, name index, top dict index, string
 * index and global subroutine index. It then seeks to offsets held in top dict slots to reach the
 * charstrings and the optional charset, and picks CffFont or CffSubsetFont2. Subset asks the
 * subclass which glyphs to keep and swaps in a new charstring table, and ToBytes or WriteToStream
 * then run the subclass's WriteFont.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal abstract class CffSubsetFont
{
    protected readonly BinaryPayload2 Header;

    protected ByteSegmentTable NameIndex;

    protected readonly SlotStore TopDict;

    protected readonly ByteSegmentTable StringIndex;

    protected readonly ByteSegmentTable GlobalSubrIndex;

    private ByteSegmentTable charStringIndex;

    private readonly CffCharset charset;

    /// <summary>
    /// One-byte charstring that takes the place of each dropped glyph, so the charstring table
    /// keeps its length and glyph indices stay valid.
    /// </summary>
    private static readonly byte[] EmptyCharString = new byte[1] { 14 };

    protected CffSubsetFont(BinaryPayload2 header, ByteSegmentTable nameIndex, SlotStore topDict, ByteSegmentTable stringIndex, ByteSegmentTable globalSubrIndex, ByteSegmentTable charStrings, CffCharset charsetData)
    {
        Header = header;
        NameIndex = nameIndex;
        TopDict = topDict;
        StringIndex = stringIndex;
        GlobalSubrIndex = globalSubrIndex;
        SetCharStringIndex(charStrings);
        charset = charsetData;
    }

    protected abstract SortedValueList<int> SelectGlyphs(SortedValueList<int> keep);

    [MarkerAttribute2(true)]
    public abstract void WriteFont(BigEndianWriter output);

    public abstract bool IsCidFont();

    public static CffSubsetFont Parse(BinaryStreamReader2 stream)
    {
        BinaryOffsetReader reader = new BinaryOffsetReader(stream);
        BinaryPayload2 header = BinaryPayload2.ReadPayload(reader);
        ByteSegmentTable nameIndex = reader.CreateLookup();
        // Only one font per CFF blob is handled, so a name or top dict index with zero or several
        // entries is rejected.
        if (nameIndex.GetCount() != 1)
        {
            throw new InvalidOperationException("CFF data with multiple fonts is not supported.");
        }
        ByteSegmentTable topDictIndex = reader.CreateLookup();
        if (topDictIndex.GetCount() != 1)
        {
            throw new InvalidOperationException("CFF data with multiple fonts is not supported.");
        }
        SlotStore topDict = DictionaryCodec.Decode(topDictIndex.GetItem(0));
        ByteSegmentTable stringIndex = reader.CreateLookup();
        ByteSegmentTable globalSubrIndex = reader.CreateLookup();
        // A zero in slot 17 gives no charstring offset to seek to, so parsing stops here.
        if (topDict.GetSlot17() == 0)
        {
            throw new InvalidOperationException("Invalid CFF data.");
        }
        reader.SeekRelative(topDict.GetSlot17());
        ByteSegmentTable charStrings = reader.CreateLookup();
        ValueSource valueSource = ValueSource.Create(reader, topDict.GetSlot16());
        CffCharset charsetData = null;
        // When slot 15 is zero, no charset is read and null is passed on. Otherwise the charset is
        // read using the glyph count of the charstring table.
        if (topDict.GetSlot15() != 0)
        {
            reader.SeekRelative(topDict.GetSlot15());
            charsetData = CffCharset.Read(reader, charStrings.GetCount());
        }
        // Slot 1230 being present selects CffFont, which gets no ValueSource. All other fonts
        // become CffSubsetFont2.
        if (topDict.HasSlot1230())
        {
            return new CffFont(reader, header, nameIndex, topDict, stringIndex, globalSubrIndex, charStrings, charsetData);
        }
        return new CffSubsetFont2(reader, header, nameIndex, topDict, stringIndex, globalSubrIndex, charStrings, charsetData, valueSource);
    }

    public void SetFontName(string headerName)
    {
        byte[] value = ToNameBytes(headerName);
        List<byte[]> list = new List<byte[]>();
        list.Add(value);
        NameIndex = new ByteSegmentTable(list);
    }

    /// <summary>
    /// Keeps at most 128 code points: num is checked before it is incremented, so the break fires
    /// while the 128th is handled. Each code point becomes one byte, so "My Font(1)" becomes
    /// "My_Font_1_".
    /// </summary>
    private static byte[] ToNameBytes(string s)
    {
        ByteBuilder builder = ByteBuilder.Create();
        int num = 0;
        using (IEnumerator<int> enumerator = new CodePointEnumerator(s).GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                int current = enumerator.Current;
                if (IsValidNameChar(current))
                {
                    builder.Append((byte)current);
                }
                else
                {
                    builder.Append(95);
                }
                if (num++ >= 127)
                {
                    break;
                }
            }
        }
        return builder.ToArray();
    }

    /// <summary>
    /// Accepts printable ASCII 33 to 126, except square brackets, parentheses, braces, angle
    /// brackets, slash and percent. Space and everything above 126 fail.
    /// </summary>
    private static bool IsValidNameChar(int c)
    {
        if (c >= 33 && c <= 126 && c != 91 && c != 93 && c != 40 && c != 41 && c != 123 && c != 125 && c != 60 && c != 62 && c != 47 && c != 37)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Keeps every index position. With 5 glyphs and SelectGlyphs returning {0, 2}, the new table
    /// holds glyph 0, placeholder, glyph 2, placeholder, placeholder.
    /// </summary>
    public virtual void Subset(SortedValueList<int> keep)
    {
        SortedValueList<int> selected = SelectGlyphs(keep);
        List<byte[]> list = new List<byte[]>();
        for (int i = 0; i < GetCharStringIndex().GetCount(); i++)
        {
            list.Add(selected.HasKey(i) ? GetCharStringIndex().GetItem(i) : EmptyCharString);
        }
        SetCharStringIndex(new ByteSegmentTable(list));
    }

    public byte[] ToBytes()
    {
        using (MemoryStream memoryStream = new MemoryStream())
        {
            WriteToStream(memoryStream);
            return memoryStream.ToArray();
        }
    }

    public void WriteToStream(Stream stream)
    {
        BigEndianWriter pSOutputStream = new BigEndianWriter(stream);
        WriteFont(pSOutputStream);
    }

    /// <summary>
    /// Writes only the top dict, serialized at call time and wrapped as a one-entry table, so any
    /// slot changes made before this call are what gets written.
    /// </summary>
    protected void WriteIndexes(OffsetWriter writer)
    {
        List<byte[]> list = new List<byte[]>();
        list.Add(TopDict.Serialize());
        ByteSegmentTable table = new ByteSegmentTable(list);
        table.Write(writer);
    }

    public CffCharset GetCharset()
    {
        return charset;
    }

    internal ByteSegmentTable GetCharStringIndex()
    {
        return charStringIndex;
    }

    internal void SetCharStringIndex(ByteSegmentTable value)
    {
        charStringIndex = value;
    }
}
