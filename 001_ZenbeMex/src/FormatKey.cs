/// <summary>
/// Immutable four-part key (code, level, tag, option) with value equality and a matching hash, so
/// equal keys find each other in hash-based collections. Parts that are left out default to
/// FormatCode.None, AlignKind.Center, an empty tag and ChannelKind.Default.
/// </summary>
internal sealed class FormatKey
{
    private readonly FormatCode code;

    private readonly AlignKind level;

    private readonly string tag;

    private readonly ChannelKind option;

    public FormatKey() : this(FormatCode.None)
    {
    }

    public FormatKey(FormatCode code) : this(code, AlignKind.Center, string.Empty, ChannelKind.Default)
    {
    }

    public FormatKey(FormatCode code, AlignKind level, string tag) : this(code, level, tag, ChannelKind.Default)
    {
    }

    public FormatKey(FormatCode code, AlignKind level, string tag, ChannelKind option)
    {
        this.code = code;
        this.level = level;
        this.tag = tag;
        this.option = option;
    }

    protected bool SameAs(FormatKey other)
    {
        // Tags are compared with string ==, so by ordinal content, and a null tag equals only
        // another null tag.
        return GetCode() == other.GetCode() && GetLevel() == other.GetLevel() && GetTag() == other.GetTag() && GetOption() == other.GetOption();
    }

    public override bool Equals(object obj)
    {
        if (obj == null) {
            return false;
        }
        if ((object)this == obj) {
            return true;
        }
        // Only objects of exactly the same runtime type can compare equal.
        if (obj.GetType() != GetType()) {
            return false;
        }
        return SameAs((FormatKey)obj);
    }

    public override int GetHashCode()
    {
        // Multiply-by-397 and XOR over all four parts, with a null tag counting as 0: code 1,
        // level 2, a null tag and option 0 give ((397 ^ 2) * 397 ^ 0) * 397 ^ 0 = 62885991.
        return (((int)GetCode() * 397 ^ (int)GetLevel()) * 397 ^ (GetTag() != null ? GetTag().GetHashCode() : 0)) * 397 ^ (int)GetOption();
    }

    internal FormatCode GetCode()
    {
        return code;
    }

    internal AlignKind GetLevel()
    {
        return level;
    }

    internal string GetTag()
    {
        return tag;
    }

    internal ChannelKind GetOption()
    {
        return option;
    }
}
