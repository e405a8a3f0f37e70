/*
 * Stores NamePair entries keyed by each pair's first value. Lookup and LookupName both return the
 * matching second value, or null when the key is absent.
 */
using System.Collections.Generic;

internal sealed class ItemRegistry2
{
    private Dictionary<string, NamePair> resources = new Dictionary<string, NamePair>();

    public int Count()
    {
        return resources.Count;
    }

    public string Lookup(string propertyName)
    {
        return resources.ContainsKey(propertyName) ? resources[propertyName].GetSecond() : null;
    }

    public void Register(NamePair tr)
    {
        // Dictionary.Add throws if the key is already registered.
        resources.Add(tr.GetFirst(), tr);
    }

    public string LookupName(string propertyName)
    {
        return resources.ContainsKey(propertyName) ? resources[propertyName].GetSecond() : null;
    }

    public bool Contains(string propertyName)
    {
        return resources.ContainsKey(propertyName);
    }
}
