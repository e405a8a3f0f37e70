/// <summary>
/// Converts between star-wrapped text compared for equality and explicit text operations.
/// ParseWildcard accepts only strings. With NotEqual, text of two or more characters that starts
/// and ends with '*' becomes NotContains of the inner text. With Equal, "*ab*" becomes Contains
/// "ab", "*ab" becomes EndsWith "ab" and "ab*" becomes BeginsWith "ab"; "**" gives Contains with
/// empty text. Other operations, shorter text or text without the needed stars yield null.
/// InvertPattern works the other way: it turns BeginsWith, EndsWith, Contains and NotContains into
/// Equal or NotEqual by adding one pooled string after, before or around the text.
/// </summary>
internal sealed class WildcardFilter
{
    internal string pattern;
    internal CompareOp operation;

    internal WildcardFilter(CompareOp operation, string pattern)
    {
        this.operation = operation;
        this.pattern = pattern;
    }

    internal static WildcardFilter ParseWildcard(CompareOp operation, object value)
    {
        if (value == null || !(value is string))
        {
            return null;
        }
        string text = (string)value;
        if (operation == CompareOp.NotEqual)
        {
            if (text.Length >= 2 && text[0] == '*' && text[text.Length - 1] == '*')
            {
                return new WildcardFilter(CompareOp.NotContains, text.Substring(1, text.Length - 2));
            }
        }
        else if (operation == CompareOp.Equal && text.Length >= 2)
        {
            if (text[0] == '*')
            {
                if (text[text.Length - 1] == '*')
                {
                    return new WildcardFilter(CompareOp.Contains, text.Substring(1, text.Length - 2));
                }
                return new WildcardFilter(CompareOp.EndsWith, text.Substring(1));
            }
            if (text[text.Length - 1] == '*')
            {
                return new WildcardFilter(CompareOp.BeginsWith, text.Substring(0, text.Length - 1));
            }
        }
        return null;
    }

    internal static WildcardFilter InvertPattern(CompareOp operation, object value)
    {
        if (value == null || !(value is string))
        {
            return null;
        }
        string text = (string)value;
        switch (operation)
        {
            case CompareOp.BeginsWith:
                return new WildcardFilter(CompareOp.Equal, text + StringPool.Lookup(-187752008));
            case CompareOp.EndsWith:
                return new WildcardFilter(CompareOp.Equal, StringPool.Lookup(-187752008) + text);
            case CompareOp.Contains:
                return new WildcardFilter(CompareOp.Equal, StringPool.Lookup(-187752008) + text + StringPool.Lookup(-187752008));
            case CompareOp.NotContains:
                return new WildcardFilter(CompareOp.NotEqual, StringPool.Lookup(-187752008) + text + StringPool.Lookup(-187752008));
        }
        return null;
    }
}
