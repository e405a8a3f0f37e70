/*
 * A reserved-name filter that applies only when the config's name equals one fixed string,
 * ignoring case. It treats one key's value as a regular-expression pattern and tests it against
 * another key's value. A missing or empty pattern fails the match, while a missing or empty
 * subject passes.
 */
using System.Text.RegularExpressions;

sealed class RegexMatchRule : ReservedNameFilterBase
{
    public RegexMatchRule() : base(StringTable.GetString(1522944113))
    {
    }

    public override bool Matches(IScopedConfig config, string value)
    {
        if (!StringTable.GetString(1522945925).Equals(config.GetName6(), System.StringComparison.OrdinalIgnoreCase))
        {
            return false;
        }

        if (!config.HasKey2(StringTable.GetString(1522945700)))
        {
            return false;
        }

        var input = config.GetValue(StringTable.GetString(1522945700));
        if (string.IsNullOrEmpty(input))
        {
            return false;
        }

        if (!config.HasKey2(StringTable.GetString(1522930929)))
        {
            return true;
        }

        var text = config.GetValue(StringTable.GetString(1522930929));
        if (string.IsNullOrEmpty(text))
        {
            return true;
        }

        // An invalid pattern makes the Regex constructor throw, which is reported as no match.
        try
        {
            return (new Regex(input)).Match(text).Success;
        }
        catch
        {
            return false;
        }
    }
}
