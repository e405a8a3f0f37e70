/// <summary>
/// Converts the three MarqueeSpeed values to and from their string-table names, throwing
/// ArgumentException for anything else.
/// </summary>
internal sealed class MarqueeSpeedConverter : EnumConverterBase<Aspose.Css.Model.Type.MarqueeSpeed>
{
    public MarqueeSpeedConverter()
    {
    }
    /// <summary>
    /// Any other value, such as an undefined integer cast to the enum, throws.
    /// </summary>
    public override string ToString(Aspose.Css.Model.Type.MarqueeSpeed value)
    {
        switch (value)
        {
            case Aspose.Css.Model.Type.MarqueeSpeed.Slow:
                return StringTable.GetString(1522940589);
            case Aspose.Css.Model.Type.MarqueeSpeed.Normal:
                return StringTable.GetString(1522927038);
            case Aspose.Css.Model.Type.MarqueeSpeed.Fast:
                return StringTable.GetString(1522940566);
            default:
                throw new System.ArgumentException(StringTable.GetString(1522930929));
        }
    }
    public override bool TryParse(string text, out Aspose.Css.Model.Type.MarqueeSpeed result)
    {
        // Input is lowercased with the current culture, so text that differs from a lowercase
        // table entry only by letter case still matches. A null text throws
        // NullReferenceException.
        string lowered = text.ToLower();
        if (lowered == StringTable.GetString(1522940589))
        {
            result = Aspose.Css.Model.Type.MarqueeSpeed.Slow;
            return true;
        }
        if (lowered == StringTable.GetString(1522927038))
        {
            result = Aspose.Css.Model.Type.MarqueeSpeed.Normal;
            return true;
        }
        if (lowered == StringTable.GetString(1522940566))
        {
            result = Aspose.Css.Model.Type.MarqueeSpeed.Fast;
            return true;
        }
        // An unmatched string throws ArgumentException rather than returning false, so this method
        // only ever returns true.
        throw new System.ArgumentException(StringTable.GetString(1522928160));
    }
}
