/// <summary>
/// Holds a list of string prefixes and tests values against them. JoinPrefixes concatenates the
/// prefixes with a separator between neighbours and caches the result in cachedJoined, so it
/// reflects the list only as it was at the first call. Process forwards the document's header to
/// ProcessValue. StartsWithAnyPrefix returns false for null or empty input and true at the first
/// prefix the value begins with, using culture-sensitive comparison.
/// </summary>
internal class PrefixMatcher2 : bzp
{
    protected System.Collections.Generic.List<string> prefixes;
    protected string cachedJoined;

    public PrefixMatcher2()
    {
    }

    protected virtual string JoinPrefixes()
    {
        if (cachedJoined == null)
        {
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            for (int index = 0; index < prefixes.Count; index++)
            {
                builder.Append(prefixes[index]);
                if (index != prefixes.Count - 1)
                {
                    builder.Append(StringTable.GetString(1522931808));
                }
            }

            cachedJoined = builder.ToString();
        }

        return cachedJoined;
    }

    public override void Process(DocumentBase document)
    {
        ProcessValue(document, document.GetHeader());
    }

    protected void ProcessValue(DocumentBase document, string value)
    {
    }

    /// <summary>
    /// Determines whether the value starts with one of the prefixes.
    /// </summary>
    protected virtual bool StartsWithAnyPrefix(string value)
    {
        if (string.IsNullOrEmpty(value))
        {
            return false;
        }

        foreach (string prefix in prefixes)
        {
            if (value.StartsWith(prefix))
            {
                return true;
            }
        }

        return false;
    }
}
