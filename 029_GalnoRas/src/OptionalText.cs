/// <summary>
/// Holds a string together with a presence flag. CreateAbsent always returns one shared instance
/// whose flag is false and whose text is null, while CreatePresent builds a new instance on each
/// call. A present value can still carry null text, because CreatePresent does not check its
/// argument.
/// </summary>
internal sealed class OptionalText
{
    private bool present;

    private string text;

    private OptionalText(bool isPresent, string value)
    {
        this.SetPresent(isPresent);
        this.SetText(value);
    }

    private static readonly OptionalText absent = new OptionalText(false, null);

    public bool IsPresent()
    {
        return this.present;
    }

    private void SetPresent(bool value)
    {
        this.present = value;
    }

    public bool IsAbsent()
    {
        return !this.IsPresent();
    }

    public string GetText()
    {
        return this.text;
    }

    private void SetText(string value)
    {
        this.text = value;
    }

    public static OptionalText CreateAbsent()
    {
        return absent;
    }

    public static OptionalText CreatePresent(string value)
    {
        return new OptionalText(true, value);
    }
}
