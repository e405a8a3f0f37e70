/*
 * Wraps a string value whose text is the value itself. MatchesValue tests it as a
 * culture-sensitive prefix or as ordinal exact equality.
 */
using System;

internal sealed class ValueMatcher : FormattableBase<string>
{
    public string ReadValue() => GetValue();

    public override string GetText() => ReadValue();

    public bool MatchesValue(string value, bool prefixMatch)
    {
        return prefixMatch
            ? ReadValue().StartsWith(value)
            : ReadValue() == value;
    }

}
