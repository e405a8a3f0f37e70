/*
 * Builds a character replacement map from a flat array of pairs, read once at construction.
 * GetReplacements hands out the live dictionary itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;

internal sealed partial class ReplacementTable
{
    private readonly Dictionary<int, int> table = new Dictionary<int, int>();

    public ReplacementTable()
    {
        // Even positions hold keys and the next odd position holds each key's replacement. Because
        // n = Length / 2 drops a trailing unpaired character, five chars give two pairs.
        char[] replacements = GetReplacementPairs();
        for (int i = 0, n = replacements.Length/2; i < n; ++i)
        {
            int k = i*2;
            char a = replacements[k];
            char b = replacements[k + 1];
            AddReplacement(a, b);
        }
    }

    public Dictionary<int, int> GetReplacements()
    {
        return table;
    }

    /// <summary>
    /// Rejects a char mapped to itself and a second mapping for the same key, so a bad pair array
    /// fails inside the constructor.
    /// </summary>
    private void AddReplacement(char key, char value)
    {
        if (key == value)
            throw new ArgumentException("The replacement must differ from the character: " + key);
        if (table.ContainsKey(key))
            throw new InvalidOperationException("The replacement is already created: " + key);
        table.Add(key, value);
    }
}
