/*
 * Matches by prefix: Matches is true only when the qualified name resolves to a non-empty string
 * that starts with a non-empty Value(). StartsWith(string) here compares using the current
 * culture. GetName places LocalName() and Value() between table strings.
 */
using System;

internal sealed class PrefixMatcher : XmlNamedValue
{
    public PrefixMatcher(string prefix, string localName, string value) : base(prefix, localName, value)
    {
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override string GetName()
    {
        return StringTable.GetString(1522945202) + LocalName() + StringTable.GetString(1522945807) + Value() + StringTable.GetString(1522945197);
    }
    public override bool Matches(IScopedConfig config, string name)
    {
        if (!HasQualifiedName(config))
            return false;
        if (string.IsNullOrEmpty(Value()))
            return false;
        string qualifiedName = ResolveQualifiedName(config);
        if (qualifiedName.Length == 0)
            return false;
        return qualifiedName.StartsWith(Value());
    }
}
