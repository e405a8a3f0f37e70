using System;

internal sealed class NameValueSpec
{
    /// <summary>
    /// Splits on the first colon only, so any further colons stay part of the value. Returns null
    /// when there is no colon or either side fails validation.
    /// </summary>
    internal static NameValueSpec Parse(string text)
    {
        string[] parts = text.Split(new char[]
        {
            ':'
        }, 2);
        if (parts.Length < 2)
        {
            return null;
        }
        string key = parts[0].Trim().ToLowerInvariant();
        string value = parts[1].Trim();
        // The value keeps its case for one particular key, or when it starts with one particular
        // prefix; all other values are lowered so comparisons ignore case.
        if (key != StringTable2.Lookup(-2076939887) && !value.StartsWith(StringTable2.Lookup(-2076957806), StringComparison.Ordinal))
        {
            value = value.ToLowerInvariant();
        }
        if (!StringHelper.IsValid(key) || !StringHelper.IsValid(value))
        {
            return null;
        }
        return new NameValueSpec(key, value);
    }

    internal string GetKey()
    {
        return key;
    }

    internal string GetValue()
    {
        return value;
    }

    private NameValueSpec(string key, string value)
    {
        this.key = key;
        this.value = value;
    }

    private readonly string key;

    private readonly string value;
}
