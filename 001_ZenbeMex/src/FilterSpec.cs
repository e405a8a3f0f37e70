/*
 * Holds a collection of strings, a label and a float weight, all set once by the constructor. The
 * collection is kept by reference, not copied.
 */
using System.Collections.Generic;

internal sealed class FilterSpec
{
    private readonly IReadOnlyCollection<string> _items;
    private readonly string _label;
    private readonly float _weight;

    public FilterSpec(IReadOnlyCollection<string> items, string label, float weight)
    {
        _items = items;
        _label = label;
        _weight = weight;
    }

    public IReadOnlyCollection<string> GetItems()
    {
        return _items;
    }

    public string GetLabel()
    {
        return _label;
    }

    public float GetWeight()
    {
        return _weight;
    }
}
