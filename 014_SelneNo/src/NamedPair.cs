/// <summary>
/// Represents an image load exception carrying a name and a value.
/// </summary>
internal sealed class NamedPair : ImageLoadException
{
    public string Name;
    public string Value;

    public NamedPair()
    {
    }

    public NamedPair(IIndexProvider provider, string name, string value)
        : base(provider)
    {
        Name = name;
        Value = value;
    }

    /// <inheritdoc />
    public override string ToString()
    {
        return StringTable.GetString(1522930463) + Name + StringTable.GetString(1522930687) + Value + StringTable.GetString(1522930662);
    }
}
