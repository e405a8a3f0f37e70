/// <summary>
/// Collects ASCII strings from binary record data. ReadStrings wraps the bytes in an OpcodeParser
/// and gives it this reader as its IEnabled callback, runs aebt, then returns the list. ProcessNext
/// checks the current record's code. Escape records with sub-code 15 add their payload minus its
/// last character, and ExtTextOut records add their text bytes.
/// </summary>
internal sealed class MetadataReader : IEnabled
{
    private readonly System.Collections.Specialized.StringCollection strings = new System.Collections.Specialized.StringCollection();

    private readonly OpcodeParser parser;

    private MetadataReader(byte[] data)
    {
        parser = new OpcodeParser(new GeometryBounds(data), this);
    }

    internal static System.Collections.Specialized.StringCollection ReadStrings(byte[] data)
    {
        MetadataReader reader = new MetadataReader(data);
        reader.parser.aebt();
        return reader.strings;
    }

    bool IEnabled.ProcessNext()
    {
        if (CurrentRecord().ewfo() == LanguageCode.Escape)
        {
            // An Escape record holds a 16-bit code and a 16-bit byte count; only code 15 is
            // captured.
            short num = Reader().ReadInt16();
            int num2 = Reader().ReadUInt16();
            if (num == 15)
            {
                string text = System.Text.Encoding.ASCII.GetString(Reader().ReadBytes(num2));
                // Drops the final character, so a 4-byte payload gives 3 characters; an empty
                // payload is added as is.
                strings.Add(text.Length > 0 ? text.Substring(0, text.Length - 1) : text);
            }
        }
        else if (CurrentRecord().ewfo() == LanguageCode.ExtTextOut)
        {
            // After bzvl, reads the text length and then a 16-bit value; bzvo runs only when that
            // value is non-zero, before the text bytes.
            Reader().bzvl();
            int num3 = Reader().ReadUInt16();
            if (Reader().ReadInt16() != 0)
            {
                Reader().bzvo();
            }

            // Zero-length text adds nothing.
            if (num3 != 0)
            {
                strings.Add(System.Text.Encoding.ASCII.GetString(Reader().ReadBytes(num3)));
            }
        }

        // Always returns true, whatever the record type.
        return true;
    }

    private OpcodeNode CurrentRecord()
    {
        return parser.edos();
    }

    private DataReader2 Reader()
    {
        return parser.edor();
    }
}
