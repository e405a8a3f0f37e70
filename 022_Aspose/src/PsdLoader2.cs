/*
 * Skips whitespace, reads up to the first of two markers and requires the expected one, then
 * parses exactly one object that must be a NamedChildren and wraps it in a ContextValidator. A
 * wrong marker, a null result or an object of another type each throws AiParseException.
 */
using Aspose.PSD;

/// <summary>
/// Reads the marked object from a stream and wraps it into a validator.
/// </summary>
internal static class PsdLoader2
{
    public static ContextValidator Load(StreamContainer stream, TokenCharTables tables)
    {
        tables.SkipWhitespace(stream);
        string[] markers = new string[2];
        markers[0] = StringTable.DecodeString(2109502555);
        markers[1] = StringTable.DecodeString(2109502531);
        string found = StreamHelper2.ReadUntilAnyDefaultEncoding(stream, markers, false);
        // ReadUntilAny returns the marker it stopped at; any marker other than the expected one is
        // rejected.
        if (found != StringTable.DecodeString(2109492214))
        {
            throw new AiParseException(StringTable.DecodeString(2109491806));
        }

        tables.SkipWhitespace(stream);
        StreamLineReader reader = new StreamLineReader(stream);
        TextBase value = ObjectParser.ParseObject(reader, tables);
        if (value == null)
        {
            throw new AiParseException(StringTable.DecodeString(2109491818));
        }

        // Values of any other parsed type are rejected here.
        NamedChildren children = value as NamedChildren;
        if (children == null)
        {
            throw new AiParseException(StringTable.DecodeString(2109491634));
        }

        return new ContextValidator(children);
    }
}
