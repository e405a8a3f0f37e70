/// <summary>
/// Captures six integer style values read from an ElementGraph into a key whose equality and hash
/// depend only on those numbers, so keys built from different graphs compare equal whenever the six
/// values match. All fields are readonly and set once in the constructor.
/// </summary>
internal sealed class CharacterStyleKey
{
    private readonly int fontSize;

    private readonly int spacing;

    private readonly int color;

    private readonly int highlight;

    private readonly int underline;

    private readonly int script;

    public CharacterStyleKey(ElementGraph d)
    {
        // Font size and spacing go through ReadAtLeastOne, while the other four values go through
        // UnitConverter4.dosw and are not floored.
        fontSize = ReadAtLeastOne(d.GetNode((FormatCode)22));
        spacing = ReadAtLeastOne(d.GetNode((FormatCode)27));
        color = ReadConverted(d.GetNode((FormatCode)20));
        highlight = ReadConverted(d.GetNode((FormatCode)25));
        underline = ReadConverted(d.GetNode((FormatCode)33));
        script = ReadConverted(d.GetNode((FormatCode)6));
    }

    private static int ReadAtLeastOne(IPoint d)
    {
        // The raw value is cast to int, and anything at or below 1 becomes 1: 0 or -3 give 1,
        // while 12 stays 12.
        int num = (int)wpj.evbw(d);
        if (num > 1)
        {
            return num;
        }

        return 1;
    }

    private static int ReadConverted(IPoint d)
    {
        return UnitConverter4.dosw(wpj.evbw(d));
    }

    protected bool IsSameAs(CharacterStyleKey d)
    {
        return GetFontSize() == d.GetFontSize() && GetSpacing() == d.GetSpacing() && GetColor() == d.GetColor() && GetHighlight() == d.GetHighlight() && GetUnderline() == d.GetUnderline() && GetScript() == d.GetScript();
    }

    public override bool Equals(object d)
    {
        if (d is null)
        {
            return false;
        }

        if (this == d)
        {
            return true;
        }

        // The class is sealed, so this only rejects objects of other types before the cast below.
        if (d.GetType() != GetType())
        {
            return false;
        }

        return IsSameAs((CharacterStyleKey)d);
    }

    public override int GetHashCode()
    {
        // Overflow in the multiply-by-397 XOR chain wraps in the default unchecked context, and
        // equal keys always hash alike because the same six fields feed both Equals and this
        // method.
        return (((((GetFontSize() * 397) ^ GetSpacing()) * 397 ^ GetColor()) * 397 ^ GetHighlight()) * 397 ^ GetUnderline()) * 397 ^ GetScript();
    }

    public int GetFontSize()
    {
        return fontSize;
    }

    public int GetSpacing()
    {
        return spacing;
    }

    public int GetColor()
    {
        return color;
    }

    public int GetHighlight()
    {
        return highlight;
    }

    public int GetUnderline()
    {
        return underline;
    }

    public int GetScript()
    {
        return script;
    }
}
