/// <summary>
/// Returns the value of the first key, in the dictionary's own order, that occurs as a substring of
/// the input. Otherwise it gives false with null.
/// </summary>
sealed class ReplacementMap : ITryParser, IUpdatable
{
    private System.Collections.Generic.IReadOnlyDictionary<string, string> replacements;

    public ReplacementMap()
    {
    }
    
    public bool TryParse(string g, out string v)
    {
        foreach (string item in replacements.Keys)
        {
            if (g.Contains(item))
            {
                v = replacements[item];
                return true;
            }
        }
        v = null;
        return false;
    }
}
