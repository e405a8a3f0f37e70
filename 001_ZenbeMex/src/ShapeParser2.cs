/// <summary>
/// Reads keyed fields from a JsonReader until ReadString returns null or an unknown key appears:
/// "oVml:shape" sets the ordinal from an int field, "oVml:formulas" sets the alias, and "oVml:path"
/// sets the name after passing the string through JsonReader.ekcg. "oVml:handles" is skipped with
/// no value read. An unknown key is pushed back with Rewind so the caller can read it. A repeated
/// key overwrites the earlier value, and ToBlock casts the ordinal to ValueHandle.
/// </summary>
internal sealed class ShapeParser2
{
    private int ordinal;

    private string name;

    private string alias;

    public ShapeParser2()
    {
    }

    internal static ShapeParser2 Parse(JsonReader d)
    {
        ShapeParser2 parser = new ShapeParser2();
        string text;
        while ((text = d.ReadString()) != null)
        {
            if (!(text == "oVml:shape"))
            {
                if (text != "oVml:formulas")
                {
                    if (text != "oVml:path")
                    {
                        if (text != "oVml:handles")
                        {
                            d.Rewind();
                            break;
                        }
                        continue;
                    }
                    parser.SetName(JsonReader.ekcg(d.ReadStringField()));
                }
                else
                {
                    parser.SetAlias(d.ReadStringField());
                }
            }
            else
            {
                parser.SetOrdinal(d.ReadIntField());
            }
        }
        return parser;
    }

    internal ValueHandle ToBlock()
    {
        return (ValueHandle)Ordinal();
    }

    internal int Ordinal()
    {
        return ordinal;
    }

    private void SetOrdinal(int d)
    {
        ordinal = d;
    }

    internal string Name()
    {
        return name;
    }

    private void SetName(string d)
    {
        name = d;
    }

    internal string Alias()
    {
        return alias;
    }

    private void SetAlias(string d)
    {
        alias = d;
    }
}
