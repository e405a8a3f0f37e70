/*
 * Rule made of a base name, a lowercased name and a qualifier. The constructor fixes a nic match
 * mode according to which of name and qualifier are present. Matches checks a ListDefinition4
 * against the present parts under that mode, and ToDisplayString renders the parts as text.
 */
using System.Text;

internal sealed class ScopedRule
{
    private readonly string baseName;

    private readonly string normalizedName;

    private readonly string qualifier;

    private readonly nic matchMode;

    internal ScopedRule(string baseName, string name, string qualifier)
    {
        this.baseName = baseName;
        // name must not be null, because ToLowerInvariant is called on it. The lowercase form is
        // what Matches compares.
        normalizedName = name.ToLowerInvariant();
        this.qualifier = qualifier;
        bool hasName = StringHelper.IsValid(NormalizedName());
        matchMode = StringHelper.IsValid(Qualifier()) ? (hasName ? nic.WithBoth : nic.WithQualifier) : (hasName ? nic.WithNormalizedName : nic.Plain);
    }

    internal bool Matches(nic mode, ListDefinition4 definition)
    {
        // A request for any other mode fails outright, even when every part would match.
        if (mode != MatchMode())
        {
            return false;
        }
        if (!StringHelper.brpv(definition.djhf(), BaseName()))
        {
            return false;
        }
        bool nameMatches = StringHelper.brpv(definition.djhg(), NormalizedName());
        bool qualifierMatches = StringHelper.brpv(definition.djhh(), Qualifier());
        return mode switch
        {
            nic.Plain => true,
            nic.WithNormalizedName => nameMatches,
            nic.WithQualifier => qualifierMatches,
            nic.WithBoth => nameMatches && qualifierMatches,
            _ => false,
        };
    }

    internal string ToDisplayString()
    {
        // The text is a looked-up prefix and the base name, then ':' and the name, then ' ' and
        // the qualifier; the last two pieces appear only when present.
        StringBuilder stringBuilder = new StringBuilder(StringTable2.Lookup(-2076430122));
        stringBuilder.Append(BaseName());
        if (StringHelper.IsValid(NormalizedName()))
        {
            stringBuilder.Append(':');
            stringBuilder.Append(NormalizedName());
        }
        if (StringHelper.IsValid(Qualifier()))
        {
            stringBuilder.Append(' ');
            stringBuilder.Append(Qualifier());
        }
        return stringBuilder.ToString();
    }

    internal string BaseName()
    {
        return baseName;
    }

    internal string NormalizedName()
    {
        return normalizedName;
    }

    internal string Qualifier()
    {
        return qualifier;
    }

    internal nic MatchMode()
    {
        return matchMode;
    }
}
