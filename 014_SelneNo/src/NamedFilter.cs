/*
 * Name-value filter that matches a config when its resolved qualified name equals the stored
 * value; GetName joins the local name and value with fixed table strings.
 */
using System;

internal sealed class NamedFilter : XmlNamedValue
{
    public NamedFilter(string name, string regexp, string message) : base(name, regexp, message)
    {
    }

    public override string GetName()
    {
        return StringTable.GetString(1522945202) + LocalName() + StringTable.GetString(1522945210) + Value() + StringTable.GetString(1522945197);
    }

    public override bool Matches(IScopedConfig data, string line)
    {
        // A config without a qualified name never matches.
        if (!HasQualifiedName(data))
        {
            return false;
        }

        var value = ResolveQualifiedName(data);
         
        return Value().Equals(value);
    }
}
