/// <summary>
/// Holds one text value stored in a compound-storage stream under a fixed key. Load reads it as
/// UTF-16 little-endian chars, and WriteData writes it back in that byte order with a zero
/// terminator.
/// </summary>
internal sealed class ResourceText : BinaryRecordBase2
{
    private readonly string text;

    internal ResourceText(string text)
    {
        this.text = text;
    }

    private ResourceText(System.IO.Stream stream)
    {
        System.IO.BinaryReader reader = new System.IO.BinaryReader(stream, System.Text.Encoding.Unicode);
        System.Text.StringBuilder builder = new System.Text.StringBuilder();
        
        // Reading stops at the first NUL char, which is dropped, or when the two-byte check fails.
        // So "ab", written as 61 00 62 00 00 00 00 00, reads back as "ab", and the rest of the
        // terminator is ignored.
        while (StreamHelper2.HasRemaining(reader, 2))
        {
            char ch = reader.ReadChar();
            if (ch == 0)
            {
                break;
            }
            builder.Append(ch);
        }
        text = builder.ToString();
    }

    internal static ResourceText Load(CompoundStorage storage)
    {
        // Returns null when the storage lacks the key. Key() returns the same name for writing.
        if (!storage.ContainsKey(StringTable.GetString(1247312014)))
        {
            return null;
        }
        return new ResourceText(storage.OpenStream(StringTable.GetString(1247312014)));
    }

    /// <summary>
    /// Each char is written as its low byte then its high byte, then a four-byte zero Int32 ends the
    /// record. Null or empty text writes only that terminator.
    /// </summary>
    protected override void WriteData(System.IO.BinaryWriter writer)
    {
        if (StringHelper.HasText(text))
        {
            for (int i = 0; i < text.Length; i++)
            {
                char ch = text[i];
                writer.Write((byte)ch);
                writer.Write((byte)(ch >> 8));
            }
        }
        writer.Write(0);
    }

    protected override string Key()
    {
        return StringTable.GetString(1247312014);
    }

    internal string GetText()
    {
        return text;
    }
}
