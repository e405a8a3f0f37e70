/// <summary>
/// Bundles a save handler and a load handler, ten protected name strings taken from the string
/// table, and a shared culture. Each instance caches that culture's decimal separator as a char.
/// </summary>
internal sealed class NumericFormatter
{
    NumericFormatter.SaveEventHandler saveHandler;
    NumericFormatter.LoadEventHandler loadHandler;
    protected string tagName = StringTable.szd(1625573742);
    protected string attributeName = StringTable.szd(1625573697);
    protected string valueName = StringTable.szd(1625573687);
    protected string headerName = StringTable.szd(1625573638);
    protected string labelName = StringTable.szd(1625573869);
    protected string sectionName = StringTable.szd(1625573845);
    protected string entryName = StringTable.szd(1625573812);
    protected string keyName = StringTable.szd(1625573777);
    protected string formatName = StringTable.szd(1625573486);
    protected string unitName = StringTable.szd(1625573418);
    /// <summary>
    /// Convert.ToChar accepts only a one-character string, so a culture with a longer separator
    /// makes construction throw FormatException.
    /// </summary>
    readonly char decimalSeparator = System.Convert.ToChar(NumberCulture.NumberFormat.NumberDecimalSeparator);
    /// <summary>
    /// Being static, it is initialized before the instance initializer above reads it.
    /// </summary>
    public static readonly System.Globalization.CultureInfo NumberCulture = new System.Globalization.CultureInfo(StringTable.szd(1625573380));
    public delegate void LoadEventHandler(object sender, adq args);
    public delegate void SaveEventHandler(object sender, lc args);
    public NumericFormatter()
    {
    }
}
