/*
 * Tests a selector value against a scoped config's qualified-name value as a whitespace-token
 * match, like a CSS class check. It renders its name from string-table delimiters around the local
 * name and value.
 */
using System;

internal sealed class ClassSelector : XmlNamedValue
{
    public ClassSelector(string name, string value, string delimiter) : base(name, value, delimiter)
    {
    }

    public override string GetName()
    {
        return StringTable.GetString(1522945202) + LocalName() + StringTable.GetString(1522945827) + Value() + StringTable.GetString(1522945197);
    }

    public override bool Matches(IScopedConfig other, string identifier)
    {
        // An empty value, or one containing a space, can never equal a single token, so it fails
        // at once.
        if (string.IsNullOrEmpty(Value()) || Value().IndexOf(' ') != -1)
        {
            return false;
        }

        if (!HasQualifiedName(other))
        {
            return false;
        }

        // Only the space character splits tokens. For an other value of "a  b c" and a selector
        // value of "b", the split gives a, b, c and the second token matches.
        var otherValues = ResolveQualifiedName(other).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        foreach (var otherValue in otherValues)
        {
            if (otherValue.Equals(Value()))
            {
                return true;
            }
        }

        return false;
    }
}
