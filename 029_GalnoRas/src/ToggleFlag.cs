/// <summary>
/// A two-state value with fixed Disabled (0) and Enabled (1) instances. Its style name is the
/// selector's decimal text, "0" or "1", and its family name adds a looked-up prefix before that
/// text. Equality compares only the selector, and the IFontReference overload matches only another
/// ToggleFlag.
/// </summary>
internal readonly struct ToggleFlag : IStyleValue, IFontReference, System.IEquatable<IFontReference>, System.IEquatable<ToggleFlag>
{
    private readonly byte selector;
    private ToggleFlag(byte selector)
    {
        this.selector = selector;
    }
    internal static readonly ToggleFlag Disabled = new ToggleFlag(0);
    internal static readonly ToggleFlag Enabled = new ToggleFlag(1);
    public string GetFamilyName()
    {
        return StringTable.Lookup(678502565) + GetStyleName();
    }
    [System.Runtime.CompilerServices.SpecialName]
    public string GetStyleName()
    {
        return selector.ToString();
    }

    public bool Equals(ToggleFlag other)
    {
        return this.selector == other.selector;
    }

    public bool Equals(IFontReference other)
    {
        return other is ToggleFlag && Equals((ToggleFlag)other);
    }

    public override bool Equals(object obj)
    {
        if (ReferenceEquals(null, obj))
        {
            return false;
        }
        return obj is ToggleFlag && Equals((ToggleFlag)obj);
    }
    public override int GetHashCode()
    {
        return this.selector.GetHashCode();
    }
}
