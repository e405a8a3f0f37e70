/// <summary>
/// Represents a string value that may be absent
/// </summary>
internal sealed class OptionalString
{
    private bool _hasValue;
    private string _text;

    /// <summary>
    /// Initializes a new instance of the <see cref="OptionalString"/> class.
    /// </summary>
    /// <param name="hasValue">Value indicating that the text is present</param>
    /// <param name="text">The text</param>
    private OptionalString(bool hasValue, string text)
    {
        SetHasValue(hasValue);
        SetText(text);
    }

    /// <summary>
    /// One shared instance, so Empty() always returns the same object.
    /// </summary>
    private static readonly OptionalString _empty = new OptionalString(false, null);

    /// <summary>
    /// Gets the value indicating that the text is present
    /// </summary>
    public bool HasValue() { return _hasValue; }

    private void SetHasValue(bool value) { _hasValue = value; }

    /// <summary>
    /// Gets the value indicating that the text is absent
    /// </summary>
    public bool IsEmpty() { return !HasValue(); }

    /// <summary>
    /// Gets the text
    /// </summary>
    public string GetText() { return _text; }

    private void SetText(string value) { _text = value; }

    /// <summary>
    /// Gets the instance without text
    /// </summary>
    public static OptionalString Empty() { return _empty; }

    /// <summary>
    /// Creates an instance holding the specified text
    /// </summary>
    public static OptionalString Of(string text) { return new OptionalString(true, text); }
}
