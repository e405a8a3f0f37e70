/// <summary>
/// PushDefaults pushes a new dictionary of six fixed default entries onto the text style stack,
/// with keys taken from the string table.
/// </summary>
internal sealed class DefaultOptionsBuilder : ElementBase2
{
    public DefaultOptionsBuilder()
    {
    }

    public void PushDefaults()
    {
        MarkedStack styles = GetTextStyles();
        PropertyDictionary defaults = new PropertyDictionary();
        defaults.Add(StringTable.GetString(1522693687), 3);
        defaults.Add(StringTable.GetString(1522688426), 256);
        defaults.Add(StringTable.GetString(1522688389), 256);
        defaults.Add(StringTable.GetString(1522688117), 256);
        defaults.Add(StringTable.GetString(1523056118), 256);
        defaults.Add(StringTable.GetString(1522688103), 16777216);
        // Each call pushes a fresh dictionary, so repeated calls stack duplicate default levels.
        styles.Push(defaults);
    }
}
