/// <summary>
/// Holds a name and six font slots, each with a getter and a setter method of the same name. Each
/// getter returns what its setter last stored, which is null until set. The setters do no checks,
/// so passing null clears a slot. The slots do not affect one another, and nothing here links a
/// theme slot to its plain counterpart.
/// </summary>
internal sealed class FontSet : PropertyHolderBase
{
    public FontSet()
    {
    }

    internal string Name()
    {
        return name;
    }

    internal void Name(string value)
    {
        name = value;
    }

    internal ProtectionSettings2 AsciiFont()
    {
        return asciiFont;
    }

    internal void AsciiFont(ProtectionSettings2 value)
    {
        asciiFont = value;
    }

    internal ProtectionSettings2 HighAnsiFont()
    {
        return highAnsiFont;
    }

    internal void HighAnsiFont(ProtectionSettings2 value)
    {
        highAnsiFont = value;
    }

    internal ProtectionSettings2 EastAsiaFont()
    {
        return eastAsiaFont;
    }

    internal void EastAsiaFont(ProtectionSettings2 value)
    {
        eastAsiaFont = value;
    }

    internal ProtectionSettings2 ComplexScriptFont()
    {
        return complexScriptFont;
    }

    internal void ComplexScriptFont(ProtectionSettings2 value)
    {
        complexScriptFont = value;
    }

    internal ProtectionSettings2 AsciiThemeFont()
    {
        return asciiThemeFont;
    }

    internal void AsciiThemeFont(ProtectionSettings2 value)
    {
        asciiThemeFont = value;
    }

    internal ProtectionSettings2 ComplexScriptThemeFont()
    {
        return complexScriptThemeFont;
    }

    internal void ComplexScriptThemeFont(ProtectionSettings2 value)
    {
        complexScriptThemeFont = value;
    }

    private string name;
    private ProtectionSettings2 asciiFont;
    private ProtectionSettings2 highAnsiFont;
    private ProtectionSettings2 eastAsiaFont;
    private ProtectionSettings2 complexScriptFont;
    private ProtectionSettings2 asciiThemeFont;
    private ProtectionSettings2 complexScriptThemeFont;
}
