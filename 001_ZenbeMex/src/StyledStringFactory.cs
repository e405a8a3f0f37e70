internal sealed partial class StyledStringFactory : IStringFactory<StyledChar, StyledText, StyledTextBuilder>
{
    private StyledStringFactory()
    {
    }
    static StyledStringFactory()
    {
        // The static constructor creates the one Instance, and the private constructor keeps code
        // outside the class from making more.
        Instance = new StyledStringFactory();
    }
    private static IStringFactory<StyledChar, StyledText, StyledTextBuilder> AsFactory()
    {
        // Casts Instance to the interface, because its members are implemented explicitly and
        // static code can't call them through the class type.
        return Instance;
    }
    StyledText IStringFactory<StyledChar, StyledText, StyledTextBuilder>.EmptyString
    {
        get
        {
            return StyledText.Empty;
        }
    }
    bool IStringFactory<StyledChar, StyledText, StyledTextBuilder>.IsNullOrEmpty(StyledText value)
    {
        // Both null and a text with zero StyledChar items count as empty.
        return value == null || value.Length() == 0;
    }
    StyledText IStringFactory<StyledChar, StyledText, StyledTextBuilder>.CreateString(string text)
    {
        // Uses the one-argument Parse, which gives every character a new default TextStyle; null
        // text returns null.
        return StyledText.Parse(text);
    }
    StyledTextBuilder IStringFactory<StyledChar, StyledText, StyledTextBuilder>.CreateBuilder()
    {
        return new StyledTextBuilder();
    }
    public StyledTextBuilder CreateBuilderFrom(StyledText value)
    {
        // Passes value straight to the StyledTextBuilder constructor.
        return new StyledTextBuilder(value);
    }
    StyledTextBuilder IStringFactory<StyledChar, StyledText, StyledTextBuilder>.CreateBuilder(int capacity)
    {
        // Capacity only presizes the builder.
        return new StyledTextBuilder(capacity);
    }
    internal static bool IsBlank(StyledText value)
    {
        // Lets static callers reach the explicit IsNullOrEmpty without holding the factory; it
        // returns true for null or zero length.
        return AsFactory().IsNullOrEmpty(value);
    }
}
