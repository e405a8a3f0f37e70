/*
 * Base for a parsed font program built from indexes: names, a single top dictionary, strings,
 * global subroutines, char strings, an optional charset and an encoding. Create reads these in
 * order and returns a CID or a simple subclass depending on the top dictionary. Subclasses supply
 * reading, writing and the emptiness check. SetEncodedText replaces the names index with one
 * sanitized entry.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal abstract class SerializedPayload
{
    private readonly CharacterSet source;
    private DataIndex resultOptions;
    protected readonly FontHeader context;
    /// <summary>
    /// Holds the names index from the constructor until SetEncodedText replaces it.
    /// </summary>
    protected DataIndex options;
    protected readonly TopDictionary entry;
    internal readonly DataIndex strings;
    /// <summary>
    /// Holds the global subroutines index passed to the constructor.
    /// </summary>
    protected DataIndex fallbackOptions;

    protected static readonly byte[] shortMarker = new byte[] { 14 };
    protected static readonly byte[] longMarker = new byte[] { 11 };

    public abstract IndexedList<PathGroup> Read(ByteList data);

    public abstract void WriteIndices(Deferred<int> indices);

    public abstract void WriteTo(BinaryWriter2 writer);

    public abstract bool IsEmpty();

    protected SerializedPayload(FontHeader header, DataIndex names, TopDictionary topDictionary, DataIndex stringIndex,
        DataIndex globalSubroutines, DataIndex charStrings, CharacterSet charset)
    {
        context = header;
        options = names;
        entry = topDictionary;
        strings = stringIndex;
        fallbackOptions = globalSubroutines;
        SetResultOptions(charStrings);
        source = charset;
    }

    public static SerializedPayload Create(BinaryDataReader input)
    {
        FontDataReader reader = new FontDataReader(input);
        FontHeader header = FontHeader.Read(reader);

        DataIndex names = reader.ReadIndex();
        // The names index and the top dictionaries index must each hold exactly one entry.
        if (names.GetCount() != 1)
            throw new InvalidOperationException(StringTable.Get(1247023178));

        DataIndex topDictionaries = reader.ReadIndex();
        if (topDictionaries.GetCount() != 1)
            throw new InvalidOperationException(StringTable.Get(1247023178));

        TopDictionary topDictionary = TopDictionaryParser.Parse(topDictionaries.Get(0));
        DataIndex stringIndex = reader.ReadIndex();
        DataIndex globalSubroutines = reader.ReadIndex();

        // A zero char strings offset is rejected; the char strings are then read at that absolute
        // offset.
        if (topDictionary.GetCharStringsOffset() == 0)
            throw new InvalidOperationException(StringTable.Get(1247023133));

        reader.Seek(topDictionary.GetCharStringsOffset());
        DataIndex charStrings = reader.ReadIndex();
        EncodingTable encoding = EncodingTable.Read(reader, topDictionary.GetEncodingOffset());

        CharacterSet charset = null;
        // Without a charset offset the charset stays null; otherwise its size comes from the char
        // strings count.
        if (topDictionary.GetCharsetOffset() != 0)
        {
            reader.Seek(topDictionary.GetCharsetOffset());
            charset = CharacterSet.Read(reader, charStrings.GetCount());
        }

        if (topDictionary.IsCidFont())
            return new CidFontPayload(reader, header, names, topDictionary, stringIndex, globalSubroutines, charStrings, charset);

        return new SimpleFontPayload(reader, header, names, topDictionary, stringIndex, globalSubroutines, charStrings, charset, encoding);
    }

    public void SetEncodedText(string text)
    {
        byte[] encoded = EncodeName(text);
        List<byte[]> items = new List<byte[]>();
        items.Add(encoded);
        options = new DataIndex(items);
    }

    private static byte[] EncodeName(string text)
    {
        ByteBuffer buffer = ByteBuffer.Create();
        int count = 0;
        foreach (int codePoint in new CodePointEnumerator(text))
        {
            if (IsValidNameChar(codePoint))
                buffer.Append((byte)codePoint);
            else
                buffer.Append((byte)'_');

            // The post-increment stops the loop after the 128th code point has been appended, so a
            // name has at most 128 bytes.
            if (count++ >= 127)
                break;
        }

        return buffer.ToArray();
    }

    /// <summary>
    /// Accepts printable ASCII from 33 to 126, except the ten delimiter characters listed below.
    /// </summary>
    private static bool IsValidNameChar(int codePoint)
    {
        if (codePoint < 33 || codePoint > 126)
            return false;

        switch (codePoint)
        {
            case '[':
            case ']':
            case '(':
            case ')':
            case '{':
            case '}':
            case '<':
            case '>':
            case '/':
            case '%':
                return false;
            default:
                return true;
        }
    }

    /// <summary>
    /// A null index gives null. An empty subset gives an empty index, or null when nullWhenEmpty is
    /// set. Otherwise the count is kept and entries outside the subset are replaced: 4 entries with
    /// subset {0,2} become e0, placeholder, e2, placeholder.
    /// </summary>
    protected static DataIndex FilterOptions(DataIndex index, RadicalTemplates subset, byte[] placeholder, bool nullWhenEmpty)
    {
        if (index == null)
            return null;

        if (subset.GetCount() == 0)
        {
            if (!nullWhenEmpty)
                return new DataIndex(new List<byte[]>());

            return null;
        }

        List<byte[]> items = new List<byte[]>(index.GetCount());
        for (int i = 0; i < index.GetCount(); i++)
            items.Add(subset.Contains(i) ? index.Get(i) : placeholder);

        return new DataIndex(items);
    }

    public byte[] ToBytes()
    {
        using (MemoryStream stream = new MemoryStream())
        {
            SaveTo(stream);
            return stream.ToArray();
        }
    }

    public void SaveTo(Stream stream)
    {
        BinaryWriter2 writer = new BinaryWriter2(stream);
        WriteTo(writer);
    }

    /// <summary>
    /// Writes the serialized top dictionary wrapped in a one-entry index.
    /// </summary>
    protected void AppendEntry(ByteWriter writer)
    {
        DataIndex index = new DataIndex(new List<byte[]> { entry.Serialize() });
        index.Write(writer);
    }

    public CharacterSet GetSource()
    {
        return source;
    }

    internal DataIndex GetResultOptions()
    {
        return resultOptions;
    }

    internal void SetResultOptions(DataIndex value)
    {
        resultOptions = value;
    }
}
