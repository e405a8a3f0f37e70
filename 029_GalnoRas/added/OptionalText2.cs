/// <summary>
/// Outcome of a check: Null when it passed, otherwise the message telling why it failed. Converts
/// to true when the check passed.
/// </summary>
internal struct OptionalText2
{
    public static readonly OptionalText2 Null = default(OptionalText2);

    private readonly bool failed;
    private readonly string text;

    public OptionalText2(string text)
    {
        this.failed = true;
        this.text = text;
    }

    public string GetText()
    {
        return text;
    }

    public static explicit operator bool(OptionalText2 value)
    {
        return !value.failed;
    }
}
