/*
 * Reads header fields from a JSON reader and maps them to a HeaderCode. ParseHeader fills text,
 * name, argument and type while keys match known names, and stops at the first key it does not
 * know. ResolveCode then tries the type and after that the text. FindIndex pulls a number out of
 * the text after a marker. The setters are private, so ParseHeader is the only way to fill an
 * instance.
 */
using System;

/// <summary>
/// Holds the fields read from a JSON header and resolves them into a code.
/// </summary>
internal sealed class ParsedHeader
{
    private string mText;
    private string mName;
    private string mArgument;
    private string mType;

    public ParsedHeader()
    {
    }

    internal static ParsedHeader ParseHeader(JsonReader reader)
    {
        ParsedHeader header = new ParsedHeader();
        for (string key = reader.ReadString(); key != null; key = reader.ReadString())
        {
            // The text value is read as a string field, then as an object field, then set to a
            // fixed fallback, and it is decoded before storing.
            if (key == StringTable2.Lookup(-2076752257))
            {
                string value = reader.ReadStringField();
                if (value == null)
                    value = reader.ReadObjectField();
                if (value == null)
                    value = ":≠";
                header.SetText(JsonReader.DecodeString(value));
            }
            else if (key == StringTable2.Lookup(-2076907344))
                header.SetName(reader.ReadStringField());
            else if (key == StringTable2.Lookup(-2076744535))
                header.SetArgument(reader.ReadStringField());
            else if (key == StringTable2.Lookup(-2076743103))
                header.SetType(reader.ReadStringField());
            else if (key != StringTable2.Lookup(-2076749395))
            {
                // One further key is passed over with no field read. Any other key goes through
                // reader.Rewind() and ends the parse with what was read so far.
                reader.Rewind();
                return header;
            }
        }
        return header;
    }

    internal HeaderCode ResolveCode()
    {
        // The result is None only when all four fields are null.
        if (IsEmpty())
            return HeaderCode.None;

        HeaderCode code = GetCodeFromType();
        // The type is checked first. If it gives None or Unknown, the text decides, and if that
        // also gives None or Unknown the result is Unknown.
        if (code != HeaderCode.Unknown && code != HeaderCode.None)
            return code;

        code = GetCodeFromText();
        if (code != HeaderCode.Unknown && code != HeaderCode.None)
            return code;

        return HeaderCode.Unknown;
    }

    internal int FindIndex()
    {
        if (Text() == null)
            return -1;

        int start = Text().IndexOf(StringTable2.Lookup(-2076744503), StringComparison.Ordinal);
        if (start == -1)
            return -1;

        // Digits are searched from 35 characters past the start of the marker, and then the
        // contiguous digit run is parsed, e.g. "...42x" gives 42.
        start = StringHelper.FindDigit(Text(), start + 35);
        if (start == -1)
            return -1;

        int end = start;
        while (end < Text().Length && StringHelper.IsDigit(Text()[end]))
            end++;

        int index = NumberFormatter3.ParseInt(Text().Substring(start, end - start));
        // A negative parse result, such as int.MinValue, gives -1.
        if (index >= 0)
            return index;

        return -1;
    }

    internal string Text()
    {
        return mText;
    }

    private void SetText(string value)
    {
        mText = value;
    }

    internal string Name()
    {
        return mName;
    }

    private void SetName(string value)
    {
        mName = value;
    }

    internal string Argument()
    {
        return mArgument;
    }

    private void SetArgument(string value)
    {
        mArgument = value;
    }

    internal string Type()
    {
        return mType;
    }

    private void SetType(string value)
    {
        mType = value;
    }

    private HeaderCode GetCodeFromType()
    {
        if (Type() == null)
            return HeaderCode.None;

        string type = Type();
        // These are exact ordinal comparisons. No match gives Unknown, while a null type gives
        // None.
        if (type == StringTable2.Lookup(-2076744473))
            return HeaderCode.Kind1;
        if (type == StringTable2.Lookup(-2076743935))
            return HeaderCode.Kind2;
        if (type == StringTable2.Lookup(-2076743901))
            return HeaderCode.Kind3;
        if (type == StringTable2.Lookup(-2076743816))
            return HeaderCode.Kind4;
        if (type == StringTable2.Lookup(-2076743838))
            return HeaderCode.Kind5;
        if (type == StringTable2.Lookup(-2076743799))
            return HeaderCode.Kind7;
        return HeaderCode.Unknown;
    }

    private HeaderCode GetCodeFromText()
    {
        if (Text() == null)
            return HeaderCode.None;

        // The case-insensitive prefix test runs before the ordinal substring test, so text that
        // matches both resolves to Kind6.
        if (Text().StartsWith(StringTable2.Lookup(-2076743757), StringComparison.InvariantCultureIgnoreCase))
            return HeaderCode.Kind6;
        if (Text().Contains(StringTable2.Lookup(-2076743722)))
            return HeaderCode.Kind1;
        return HeaderCode.Unknown;
    }

    private bool IsEmpty()
    {
        return Type() == null && Text() == null && Name() == null && Argument() == null;
    }
}
