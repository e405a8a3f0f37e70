/*
 * Holds a block of color entries either as raw bytes or as a list of string tags with one joined
 * payload string, and converts between the two on demand. GetTags and GetPayloadText build tags
 * from the raw data while the payload is unset. ParseEntries reads entries back from whichever
 * form exists, RebuildTags regenerates the tags from an entry map, and WriteTags sends them to a
 * document writer.
 */
using System.Collections.Generic;
using System.Text;
using SelneNo;

[Tag]
internal abstract partial class MetadataBlock : StyledElement
{
    #region Fields

    /// <summary>Raw entry data.</summary>
    private byte[] rawData;

    /// <summary>Whether the raw data is read as text.</summary>
    private bool loaded;

    internal List<MetadataEntry> Entries;

    internal List<MetadataEntry> ReservedEntries;
    #endregion

    #region Constructors and Destructors

    /// <summary>
    /// Starts with empty lists and tags and a payload of type Cad001. GetTags and GetPayloadText
    /// check this payload to decide whether tags still need building.
    /// </summary>
    public MetadataBlock()
    {
        this.Entries = new List<MetadataEntry>();
        this.ReservedEntries = new List<MetadataEntry>();
        this.payload = new StringProperty(CadGroupCode.Cad001);
        this.tags = new List<StringProperty>();
    }
    #endregion

    /// <summary>Gets the tags.</summary>
    /// <returns>
    /// The tags, built from the raw data when needed.
    /// </returns>
    public List<StringProperty> GetTags()
    {
        if (!payload.IsSet)
        {
            BuildTags();
        }

        return tags;
    }

    /// <summary>Sets the tags.</summary>
    /// <param name="value">The tags.</param>
    public void SetTags(List<StringProperty> value)
    {
        tags = value;
    }

    /// <summary>Gets the joined text of all tags.</summary>
    public string GetPayloadText()
    {
        if (!payload.IsSet)
        {
            BuildTags();
        }

        return payload.Value;
    }

    internal bool IsLoaded()
    {
        return loaded;
    }

    internal void SetLoaded(bool value)
    {
        loaded = value;
    }

    internal byte[] GetRawData()
    {
        return rawData;
    }

    internal void SetRawData(byte[] value)
    {
        rawData = value;
    }

    /// <summary>
    /// Appends the tag and also adds its value and a fixed separator to the payload, so the payload
    /// text grows in step with the tag list.
    /// </summary>
    public void AddTag(StringProperty attribute)
    {
        tags.Add(attribute);
        StringProperty target = payload;
        target.Value = string.Concat(target.Value, attribute.Value, StringDecoder.DecodeString(312691327));
    }

    /// <summary>
    /// Prefers the raw data over the payload text. Returns null when neither is present, and also
    /// when parsing throws, because every exception is swallowed.
    /// </summary>
    internal Dictionary<int, ColorEntry> ParseEntries()
    {
        Dictionary<int, ColorEntry> entries = null;
        try
        {
            if (rawData != null)
            {
                entries = ReadRawEntries();
            }
            else if (payload.IsSet)
            {
                entries = EntryTableParser.ParseEntries(payload.Value);
            }
        }
        catch (System.Exception)
        {
        }

        return entries;
    }

    /// <summary>
    /// The loaded flag selects the decoder: true decodes rawData with Encoding.Default and parses
    /// it as text, false reads it as a binary table.
    /// </summary>
    private Dictionary<int, ColorEntry> ReadRawEntries()
    {
        if (IsLoaded())
        {
            return EntryTableParser.ParseEntries(Encoding.Default.GetString(rawData));
        }

        return BinaryTableReader.ReadFromBytes(rawData);
    }

    /// <summary>
    /// Returns without change when there is no raw data. Otherwise entries are taken in ascending
    /// key order, and each one contributes all of its lines.
    /// </summary>
    internal void BuildTags()
    {
        if (this.rawData == null)
        {
            return;
        }

        SortedDictionary<int, ColorEntry> sorted = new SortedDictionary<int, ColorEntry>(ReadRawEntries());
        List<string> lines = new List<string>();
        foreach (ColorEntry entry in sorted.Values)
        {
            lines.AddRange(entry.GetLines());
        }

        foreach (string line in lines)
        {
            // Lines under 255 characters get Cad001 and longer lines get Cad003: 254 characters
            // gives Cad001, while 255 or 300 gives Cad003.
            StringProperty tag = new StringProperty(line.Length < 255 ? CadGroupCode.Cad001 : CadGroupCode.Cad003);
            tag.Value = EntryTableParser.MirrorCharacters(line);
            this.AddTag(tag);
        }
    }

    internal void RebuildTags(Dictionary<int, ColorEntry> entries)
    {
        // Tags and payload are emptied before refilling, so the result reflects only the given
        // entries. Every line is tagged Cad001 whatever its length.
        this.tags.Clear();
        this.payload.Value = string.Empty;
        SortedDictionary<int, ColorEntry> sorted = new SortedDictionary<int, ColorEntry>(entries);
        List<string> lines = new List<string>();
        foreach (ColorEntry entry in sorted.Values)
        {
            lines.AddRange(entry.GetLines());
        }

        foreach (string line in lines)
        {
            StringProperty tag = new StringProperty(CadGroupCode.Cad001);
            tag.Value = EntryTableParser.MirrorCharacters(line);
            this.AddTag(tag);
        }
    }

    internal void WriteTags(DocumentWriter writer, StreamContainer container)
    {
        foreach (StringProperty attr in this.GetTags())
        {
            List<char> attrChars = new List<char>(attr.Value.ToCharArray());
            // Control characters are dropped before writing, so a value holding A, a tab and B is
            // written as AB. The field code is the tag type's integer value as text.
            attrChars = attrChars.FindAll(ch => !char.IsControl(ch));
            writer.WriteField(container, ((int)attr.Type).ToString(), new string(attrChars.ToArray()), AutoCadVersion.NONE, 3, 1);
        }
    }
}
