/*
 * Holds numbered strings in a dictionary and reads or writes them as a binary block in the code
 * page given at construction. Load reads a 32-bit count and that many CodePageText entries, keying
 * each string by its checksum. Save writes the count and, for each entry, its key and the encoded
 * string, adding a ResourceStrings2 suffix if it is missing. Both methods end the block on a
 * 4-byte boundary measured from where it started. GetValue and SetValue expose the dictionary
 * itself.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;

/// <summary>A table of strings keyed by number, stored in a code page.</summary>
internal sealed class StringTableBlock : StringTableBase, IAttributeHolder, IBinarySerializable
{
    private readonly int codePage;
    private Dictionary<uint, string> strings;

    public StringTableBlock(int codePage)
    {
        this.codePage = codePage;
        this.strings = new Dictionary<uint, string>();
    }

    public EntryKind GetDescriptor()
    {
        return EntryKind.StringTable;
    }

    public object GetValue()
    {
        return this.strings;
    }

    public void SetValue(object value)
    {
        this.strings = (Dictionary<uint, string>)value;
    }

    public void Load(BinaryReader reader)
    {
        long start = reader.BaseStream.Position;
        uint count = reader.ReadUInt32();
        for (uint i = 0u; i < count; i++)
        {
            CodePageText text = new CodePageText(this.codePage);
            text.ReadFrom(reader);
            // Dictionary.Add throws when two entries share a checksum, so a repeated key fails the
            // load.
            this.strings.Add(text.GetChecksum(), text.ToText());
        }

        // 13 bytes read gives (4 − 1) % 4 = 3 bytes to skip; 16 bytes gives 0.
        int padding = (4 - (int)((reader.BaseStream.Position - start) % 4)) % 4;
        if (padding > 0)
        {
            for (int i = 0; i < padding; i++)
            {
                reader.ReadByte();
            }
        }
    }

    public void Save(BinaryWriter writer)
    {
        long start = writer.BaseStream.Position;
        writer.Write(this.strings.Count);
        foreach (KeyValuePair<uint, string> entry in this.strings)
        {
            writer.Write(entry.Key);
            string value = entry.Value;
            if (!value.EndsWith(ResourceStrings2.GetString(-923292694)))
            {
                value += ResourceStrings2.GetString(-923292694);
            }

            writer.Write(Encoding.GetEncoding(this.codePage).GetBytes(value));
        }

        int padding = (4 - (int)((writer.BaseStream.Position - start) % 4)) % 4;
        for (int i = 0; i < padding; i++)
        {
            writer.Write((byte)0);
        }
    }
}
