using System.Collections.Generic;

/// <summary>
/// Contains helper functions for work with arrays
/// </summary>
internal static class ArrayHelpers3
{
    /// <summary>
    /// Converts dictionary keys to array
    /// </summary>
    public static string[] KeysToArray(Dictionary<string, bool> dictionary)
    {
        // Keys come out in the dictionary's own enumeration order. An empty dictionary gives an
        // empty array.
        var keyArray = new string[dictionary.Count];
        dictionary.Keys.CopyTo(keyArray, 0);
        return keyArray;
    }

    /// <summary>
    /// Converts array of lists to array
    /// </summary>
    /// <param name="sets">Array of lists</param>
    public static string[] FlattenLists(ErrorList[] sets)
    {
        // The first pass sums the counts so the result is sized exactly, and the second copies the
        // lists end to end in array order. A null entry in sets throws.
        var totalCount = 0;
        for (int i = 0; i < sets.Length; i++)
        {
            totalCount += sets[i].Count;
        }

        var names = new string[totalCount];
        var index = 0;
        for (int i = 0; i < sets.Length; i++)
        {
            var set = sets[i];
            for (int j = 0; j < set.Count; j++)
            {
                var s = set[j];
                names[index] = s;
                index++;
            }
        }

        return names;
    }
}
