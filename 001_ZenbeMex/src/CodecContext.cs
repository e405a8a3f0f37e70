/// <summary>
/// Carries a RowFormat mode and a FontFlagValue level on top of ContextBase2; the constructor sets
/// the level to Undefined, while the mode keeps its default until SetMode runs.
/// </summary>
internal sealed class CodecContext : ContextBase2
{
    private RowFormat modeField;
    private FontFlagValue levelField;

    internal CodecContext() : base()
    {
        SetLevel(FontFlagValue.Undefined);
    }

    internal RowFormat GetMode()
    {
        return modeField;
    }

    internal void SetMode(RowFormat value)
    {
        modeField = value;
    }

    internal FontFlagValue GetLevel()
    {
        return levelField;
    }

    internal void SetLevel(FontFlagValue value)
    {
        levelField = value;
    }
}
