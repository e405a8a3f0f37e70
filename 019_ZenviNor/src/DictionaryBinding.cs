/*
 * Adapts Dictionary<T0, T1> to the serializer base. Reading counts it and walks its pairs;
 * rebuilding creates a dictionary with the given capacity, adds each pair and returns it.
 */
using System.Collections.Generic;

internal sealed class DictionaryBinding<T0, T1> : DictionarySerializer<T0, T1, Dictionary<T0, T1>>
{
    protected override int GetCount(Dictionary<T0, T1> source)
    {
        Dictionary<T0, T1> dictionary = source;
        // A null dictionary reads as empty, both here and in GetEntries.
        if (dictionary == null)
        {
            return 0;
        }
        return dictionary.Count;
    }

    protected override IEnumerable<KeyValuePair<T0, T1>> GetEntries(Dictionary<T0, T1> source)
    {
        if (source == null)
        {
            yield break;
        }
        foreach (KeyValuePair<T0, T1> entry in source)
        {
            yield return entry;
        }
    }

    protected override object CreateContainer(int capacity)
    {
        return new Dictionary<T0, T1>(capacity);
    }

    /// <summary>
    /// Add throws ArgumentException on a duplicate key.
    /// </summary>
    protected override void AddEntry(object container, T0 key, T1 value)
    {
        ((Dictionary<T0, T1>) container).Add(key, value);
    }

    protected override Dictionary<T0, T1> FinishContainer(object container)
    {
        return (Dictionary<T0, T1>) container;
    }
}
