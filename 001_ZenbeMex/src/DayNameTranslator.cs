/// <summary>
/// Base for strategies that map a day name to another string. Five implementations are created once
/// in static fields, and each Get method hands out one of them, so every caller shares one instance
/// per style.
/// </summary>
internal abstract class DayNameTranslator
{
    public abstract string TranslateDayName(string name);

    protected DayNameTranslator()
    {
    }

    /// <summary>
    /// These are set during type initialization, and each getter returns the same object on every
    /// call.
    /// </summary>
    private static readonly DayNameTranslator defaultTranslator = new Decapitalizer();
    private static readonly DayNameTranslator abbreviatedTranslator = new UnderscoreNameStyle();
    private static readonly DayNameTranslator shortTranslator = new UnderscoreFormat();
    private static readonly DayNameTranslator longTranslator = new DashPadder();
    private static readonly DayNameTranslator narrowTranslator = new DashSeparatedFormat();

    public static DayNameTranslator GetDefault()
    {
        return defaultTranslator;
    }

    public static DayNameTranslator GetAbbreviated()
    {
        return abbreviatedTranslator;
    }

    public static DayNameTranslator GetShort()
    {
        return shortTranslator;
    }

    public static DayNameTranslator GetLong()
    {
        return longTranslator;
    }

    public static DayNameTranslator GetNarrow()
    {
        return narrowTranslator;
    }
}
