/// <summary>
/// Reads one record header from a BinaryReader at construction: a 32-bit identifier and a 16-bit
/// version. For version 2 only, it goes on to read two names and a kind, plus a text value for
/// kinds 1 and 3, with kind 3 also giving ValueOffset. Other kinds leave TextValue null and
/// ValueOffset 0, and unnamed fields are read and discarded to keep the reader's position aligned.
/// </summary>
internal sealed class RecordHeader3
{
    internal int Identifier;

    internal int Version;

    internal string PrimaryName;

    internal string SecondaryName;

    internal int EntryKind;

    internal string TextValue;

    internal int ValueOffset;

    internal RecordHeader3(System.IO.BinaryReader reader)
    {
        Identifier = reader.ReadInt32();
        Version = reader.ReadUInt16();
        if (Version == 2)
        {
            PrimaryName = ReadNullTerminatedString(reader);
            SecondaryName = ReadNullTerminatedString(reader);
            reader.ReadUInt16();
            EntryKind = reader.ReadUInt16();
            switch (EntryKind)
            {
                case 1:
                    reader.ReadUInt16();
                    TextValue = ReadNullTerminatedString(reader);
                    reader.ReadUInt16();
                    break;
                case 3:
                    reader.ReadInt32();
                    TextValue = ReadNullTerminatedString(reader);
                    ValueOffset = reader.ReadInt32();
                    break;
            }
        }
    }

    private static string ReadNullTerminatedString(System.IO.BinaryReader reader)
    {
        System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
        while (true)
        {
            // Characters are decoded with the reader's encoding until a NUL; a stream that ends
            // first throws EndOfStreamException.
            char c = reader.ReadChar();
            if (c == '\0')
            {
                break;
            }
            stringBuilder.Append(c);
        }
        return stringBuilder.ToString();
    }
}
