/// <summary>
/// Text value tagged with a kind. CreateFromStyle makes a Styled value and also sets a code and
/// stage options, CreateDefault makes a Plain one, and CreateAlternate makes an Alternate one. The
/// internal parameterless constructor relies on the base's defaults.
/// </summary>
internal sealed class StyledText : ProgressEventArgs
{
    /// <summary>
    /// Initializes a new instance of the <see cref="StyledText"/> class.
    /// </summary>
    internal StyledText()
    {
    }

    private StyledText(string value, ObjectKind kind) : base(value, kind)
    {
    }

    internal static StyledText CreateFromStyle(string value, CipherOptions options, int code)
    {
        StyledText text = new StyledText(value, ObjectKind.Styled);
        text.SetCode(code);
        text.SetStage(options);
        return text;
    }

    internal static StyledText CreateDefault(string value)
    {
        StyledText text = new StyledText(value, ObjectKind.Plain);
        return text;
    }

    internal static StyledText CreateAlternate(string value)
    {
        StyledText text = new StyledText(value, ObjectKind.Alternate);
        return text;
    }
}
