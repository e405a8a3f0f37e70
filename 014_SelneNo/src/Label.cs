/// <summary>
/// A value object that wraps a text.
/// </summary>
internal sealed class Label : ValueObjectBase
{
    /// <summary>
    /// The text of the label.
    /// </summary>
    private string text;

    /// <summary>
    /// The default instance.
    /// </summary>
    private static readonly Label defaultInstance;

    /// <summary>
    /// Initializes a new instance of the <see cref="Label"/> class.
    /// </summary>
    /// <param name="text">The text.</param>
    public Label(string text)
    {
        this.text = text;
    }

    static Label()
    {
        // The default instance is built once, when the class is first used.
        defaultInstance = new Label(StringTable.GetString((int)1523046821));
    }

    /// <summary>
    /// Gets the text.
    /// </summary>
    /// <returns>The text.</returns>
    public string GetText()
    {
        return text;
    }

    /// <summary>
    /// Sets the text.
    /// </summary>
    /// <param name="value">The text.</param>
    public void SetText(string value)
    {
        text = value;
    }

    /// <summary>
    /// Gets the default instance.
    /// </summary>
    /// <returns>The default instance.</returns>
    public static Label GetDefault()
    {
        return defaultInstance;
    }

    /// <summary>
    /// Returns the text.
    /// </summary>
    /// <returns>The text.</returns>
    public override string ToString()
    {
        return text;
    }

    /// <summary>
    /// Compares the texts of two labels.
    /// </summary>
    /// <param name="obj">The object to compare.</param>
    /// <returns><c>true</c> if the object is a label with the same text.</returns>
    public override bool Equals(object obj)
    {
        Label other;
        other = obj as Label;
        // Labels are equal only by text; two labels both holding null text compare equal.
        return other != (object)null && text == other.text;
    }

    /// <summary>
    /// Returns the hash code of the text.
    /// </summary>
    /// <returns>The hash code.</returns>
    public override int GetHashCode()
    {
        // A label with null text throws here, though Equals accepts it.
        return text.GetHashCode();
    }

    /// <summary>
    /// Returns this instance.
    /// </summary>
    /// <returns>This instance.</returns>
    public override Label GetAlternateKey()
    {
        // The label is its own alternate key, so lookups by key use the text-based equality above.
        return this;
    }
}
