/// <summary>
/// Finds a float for a pair of codes and texts by scanning entries in array order.
/// </summary>
internal sealed class ValueLookup2
{
    internal CodeFilter[] entries;

    internal ValueLookup2(CodeFilter[] filters) { this.entries = filters; }

    internal float LookupValue(int primaryCode, int secondaryCode, string primaryText, string secondaryText)
    {
        for (int i = 0; i < entries.Length; i++)
        {
            // The first entry matching both the primary and the secondary test wins, so earlier
            // filters take priority. An empty array or no match returns 0.
            if (entries[i].IsPrimaryMatch(primaryCode, primaryText) && entries[i].IsSecondaryMatch(secondaryCode, secondaryText)) { return entries[i].__n61fecc9ebf70c2c9b95ff5b3(); }
        }

        return 0.0f;
    }
}
