internal sealed partial class StringFactory : IStringFactory<CharValue, TextValue, TextBuilder>
{
    private StringFactory()
    {
    }
    static StringFactory()
    {
        // The static constructor creates the one Instance, and the private constructor keeps code
        // outside the class from making more.
        Instance = new StringFactory();
    }
    bool IStringFactory<CharValue, TextValue, TextBuilder>.IsNullOrEmpty(TextValue value)
    {
        // Both a null TextValue and one whose text is null or empty count as empty.
        return value == null || string.IsNullOrEmpty(value.GetText());
    }
    TextValue IStringFactory<CharValue, TextValue, TextBuilder>.CreateString(string text)
    {
        return new TextValue(text);
    }
    TextBuilder IStringFactory<CharValue, TextValue, TextBuilder>.CreateBuilder()
    {
        return new TextBuilder();
    }
    public TextBuilder CreateBuilderFrom(TextValue value)
    {
        // Copies value's text into a new StringBuilder, so edits to the builder leave value's
        // string unchanged; a null value throws NullReferenceException from GetText.
        return new TextBuilder(new System.Text.StringBuilder(value.GetText()));
    }
    TextBuilder IStringFactory<CharValue, TextValue, TextBuilder>.CreateBuilder(int capacity)
    {
        // Capacity only presizes the StringBuilder, and the builder still starts with zero length.
        return new TextBuilder(capacity);
    }
    TextValue IStringFactory<CharValue, TextValue, TextBuilder>.EmptyString
    {
        get
        {
            return TextValue.Empty;
        }
    }
}
