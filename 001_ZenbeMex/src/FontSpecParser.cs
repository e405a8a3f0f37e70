/*
 * Reads a run of tokens into a name, a value and a font family, and stops at the first token it
 * does not recognise.
 */
using ZenbeMex;

internal sealed class FontSpecParser
{
    private string name;
    private string value;
    private FontFamily font;

    internal static FontSpecParser Parse(TokenReader2 parser)
    {
        FontSpecParser info = new FontSpecParser();
        string tok;
        // Loops until ReadToken returns null. A token that matches one of three table strings sets
        // its field, and a repeated token overwrites the earlier value.
        for (tok = parser.ReadToken(); tok != null; tok = parser.ReadToken())
        {
            if (tok == StringTable.GetString(1247139446))
            {
                info.SetName(parser.ReadValue());
            }
            else if (tok == StringTable.GetString(1247136171))
            {
                info.SetValue(parser.ReadValue());
            }
            else if (tok == StringTable.GetString(1247165375))
            {
                info.SetFont(FontFamily.Parse(parser));
            }
            else
            {
                // Pushes the unknown token back so the caller's parser reads it next; the partly
                // filled result is still returned.
                parser.Unread();
                return info;
            }
        }
        return info;
    }

    internal string GetName()
    {
        return name;
    }
    private void SetName(string value)
    {
        name = value;
    }
    internal string GetValue()
    {
        return value;
    }
    private void SetValue(string value)
    {
        this.value = value;
    }
    internal FontFamily GetFont()
    {
        return font;
    }
    private void SetFont(FontFamily value)
    {
        font = value;
    }
}
