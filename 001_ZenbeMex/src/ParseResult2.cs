/// <summary>
/// Reads consecutive named fields from a JsonReader into a key, a value and a payload body, and
/// stops at the end of input or at the first name it does not recognize. An unrecognized name is
/// pushed back with Rewind so the caller's reader can read it next. Repeated names overwrite
/// earlier ones, and fields that never appear stay null. The setters are private, so only ReadFrom
/// fills an instance.
/// </summary>
internal sealed class ParseResult2
{
    public ParseResult2()
    {
    }

    internal static ParseResult2 ReadFrom(JsonReader d)
    {
        ParseResult2 result = new ParseResult2();
        for (string text = d.ReadString(); text != null; text = d.ReadString())
        {
            if (text == StringTable2.Lookup(-2076903949))
            {
                result.SetKey(d.ReadStringField());
            }
            else if (text == StringTable2.Lookup(-2076907344))
            {
                result.SetValue(d.ReadStringField());
            }
            else if (text == StringTable2.Lookup(-2076744606))
            {
                result.SetBody(JsonPayload.Read(d));
            }
            else
            {
                d.Rewind();
                return result;
            }
        }
        return result;
    }

    internal string ReadKey()
    {
        return this.key;
    }

    private void SetKey(string d)
    {
        this.key = d;
    }

    internal string ReadValue()
    {
        return this.value;
    }

    private void SetValue(string d)
    {
        this.value = d;
    }

    internal JsonPayload ReadBody()
    {
        return this.body;
    }

    private void SetBody(JsonPayload d)
    {
        this.body = d;
    }

    private string key;

    private string value;

    private JsonPayload body;
}
