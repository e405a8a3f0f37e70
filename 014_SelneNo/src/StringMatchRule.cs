/*
 * Matches when the config's resolved qualified name equals this rule's value under case-sensitive
 * ordinal comparison, and returns false when the config has no qualified name. The id and version
 * are constants.
 */
using System;

internal sealed class StringMatchRule : XmlNamedValue
{
    public StringMatchRule(string name, string value) : base(name, StringTable.GetString(1522945840), value)
    {
    }
    public override bool Matches(IScopedConfig config, string text)
    {
        if (!HasQualifiedName(config))
        {
            return false;
        }
        return string.Equals(ResolveQualifiedName(config), Value());
    }
    public override string GetName()
    {
        return StringTable.GetString(1522945851) + Value();
    }
    public override short GetId()
    {
        return 5;
    }
    public override int GetVersion()
    {
        return 100;
    }
}
