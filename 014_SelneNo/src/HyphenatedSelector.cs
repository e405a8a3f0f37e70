using System;

internal sealed class HyphenatedSelector : XmlNamedValue
{
    public HyphenatedSelector(string prefix, string localName, string value) : base(prefix, localName, value) { }

    #region Overrides of XmlNamedValue

    public override string GetName()
    {
        return StringTable.GetString(1522945202) + LocalName() + StringTable.GetString(1522945914) + Value() + StringTable.GetString(1522945197);
    }

    /// <summary>
    /// Indicates whether the value resolved from <paramref name="scope"/> equals this value or starts with it followed by a hyphen.
    /// </summary>
    /// <param name="scope">The scope under test.</param>
    /// <param name="name">The name.</param>
    /// <returns>True, if the resolved value matches.</returns>
    public override bool Matches(IScopedConfig scope, string name)
    {
        if (!HasQualifiedName(scope))
        {
            return false;
        }

        var value = ResolveQualifiedName(scope);
        // A resolved value shorter than this value can neither equal it nor start with it.
        if (value.Length < Value().Length)
        {
            return false;
        }

        // When the lengths are equal, only exact equality counts, since there is no room for a
        // following hyphen.
        if (value.Length == Value().Length)
        {
            return value.Equals(Value());
        }

        // IndexOf uses the current culture here, and the prefix must appear at position zero.
        if (value.IndexOf(Value()) != 0)
        {
            return false;
        }

        // A longer value matches only when the character right after the prefix is a hyphen, so
        // "en-US" matches "en" but "english" does not.
        return value[Value().Length] == '-';
    }

    #endregion
}
