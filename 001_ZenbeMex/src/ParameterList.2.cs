/*
 * Collects key/value pairs, sorted by keys through KeyComparer, and serializes them as key:value
 * joined by semicolons. Values without text are dropped. For example, pairs sorted as a=1 then b=2
 * serialize as "a:1;b:2".
 */
using System.Collections.Generic;
using System.Text;

internal sealed  class ParameterList
{
    private readonly SortedList<string, string> values;

    internal ParameterList()
    {
        this.values = new SortedList<string, string>(new KeyComparer());
    }

    internal void AddNumber(string key, int value)
    {
        this.AddPair(key, FormatHelper.FormatIntCurrent(value));
    }

    internal void AddPair(string key, string value)
    {
        // An empty value adds nothing. SortedList.Add throws ArgumentException when a key the
        // comparer treats as equal is already present.
        if (!StringHelper.HasText(value))
            return;

        this.values.Add(key, value);
    }

    internal void AddQuotedValue(string url)
    {
        string value = url;

        // Unless the value already counts as quoted, the same delimiter string is added at both
        // ends. The result is stored under a fixed key.
        if (!IdentifierRules.IsQuoted(url))
            value = StringTable.GetString(1247082951) + url + StringTable.GetString(1247082951);

        this.AddPair(StringTable.GetString(1247103138), value);
    }

    internal string Serialize()
    {
        StringBuilder sb = new StringBuilder();

        foreach (KeyValuePair<string, string> pair in this.values)
        {
            // A separator goes before every pair except the first, so the result has no trailing
            // semicolon, and an empty list gives an empty string.
            if (sb.Length > 0)
                sb.Append(';');

            sb.Append(pair.Key);
            sb.Append(':');
            sb.Append(pair.Value);
        }

        return sb.ToString();
    }
}
