/*
 * Matches a platform identifier against a list of prefixes, ignoring case. Matches reads the
 * identifier from a config key if present, or else from the session document's properties, and an
 * empty identifier never matches. GetName joins the prefixes with a table string and wraps them
 * with the title.
 */
using System;
using System.Collections.Generic;
using System.Text;


internal sealed class PrefixFilterRule : NamedDicomElementBase
{
    private IList<string> prefixes;

    public PrefixFilterRule(IList<string> values)
        : base(StringTable.GetString(1522945706))
    {
        this.prefixes = values;
    }

    public override short GetId()
    {
        return 6;
    }

    public override string GetName()
    {
        StringBuilder multipleChildren = new StringBuilder();
        // An empty list leaves only the title between the two wrapping strings.
        if (prefixes.Count > 0)
        {
            multipleChildren.Append(prefixes[0]);
            for (int i = 1; i < prefixes.Count; ++i)
            {
                multipleChildren.Append(StringTable.GetString(1522931808)).Append(prefixes[i]);
            }
        }
        return StringTable.GetString(1522931419)
                + GetTitle() + multipleChildren.ToString()
                + StringTable.GetString(1522931795);
    }

    public override bool Matches(IScopedConfig version, string url)
    {
        string platformIdentifier;
        // A value set under this key overrides the document's platform id.
        if (version.HasKey2(StringTable.GetString(1522945694)))
        {
            platformIdentifier = version.GetValue(StringTable.GetString(1522945694));
        }
        else
        {
            platformIdentifier = version.GetSession().GetDocument().GetProperties().GetPlatformId();
        }
        if (string.IsNullOrEmpty(platformIdentifier))
        {
            return false;
        }

        // Returns on the first matching prefix; an empty list yields false.
        foreach (string value in prefixes)
        {
            if (IsPrefixMatch(platformIdentifier, value))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Example: "abc-x" matches prefix "ABC" because index 3 is '-', but "abcx" fails.
    /// </summary>
    internal bool IsPrefixMatch(string platformIdentifier, string valueToMatch)
    {
        // This length check also keeps the index read after StartsWith in range.
        if (platformIdentifier.Length < valueToMatch.Length)
        {
            return false;
        }

        // With equal lengths, no dash can follow, so the whole string must match.
        if (platformIdentifier.Length == valueToMatch.Length)
        {
            return platformIdentifier.Equals(valueToMatch, StringComparison.OrdinalIgnoreCase);
        }

        // if the platform identifier being supported begins with the value given to us,
        // make sure that the first character following that is a dash.
        if (!platformIdentifier.StartsWith(valueToMatch, StringComparison.OrdinalIgnoreCase))
        {
            return false;
        }

        // make sure the character after the match is a dash.
        return (platformIdentifier[valueToMatch.Length] == '-');
    }

}
