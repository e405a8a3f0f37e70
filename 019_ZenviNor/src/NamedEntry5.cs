/// <summary>
/// Wraps a CodedValue and captures its type name only when IsCodeTwentyOneOrTwentyTwo holds.
/// Otherwise the name stays null, so HasNoName returns true. Instances come only from Create.
/// </summary>
internal sealed class NamedEntry5 : TypedWrapper
{
    private readonly string name;

    private NamedEntry5(CodedValue value)
        : base(value)
    {
        if (IsCodeTwentyOneOrTwentyTwo())
        {
            name = GetTypeName();
        }
    }

    internal static NamedEntry5 Create(CodedValue value)
    {
        return new NamedEntry5(value);
    }

    public string GetName()
    {
        return name;
    }

    public bool HasNoName()
    {
        return string.IsNullOrEmpty(name);
    }
}
