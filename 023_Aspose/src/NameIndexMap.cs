/*
 * Two-way lookup between names and integer indices. Each name maps to the array it was added with,
 * and each index maps to the list of names registered under it. Lookups of unknown keys return
 * fallback values rather than throwing.
 */
using System.Collections;

abstract class NameIndexMap
{
    private Hashtable byName;
    private Hashtable byIndex;
    public NameIndexMap() { this.byName = new Hashtable(); this.byIndex = new Hashtable(); }
    public virtual int GetFirstIndex(string name)
    {
        if (byName.ContainsKey(name))
            return ((int[])byName[name])[0];
        // An unknown name gives 0, the same value a name whose first index is 0 gives.
        return 0;
    }
    public virtual int[] GetIndices(string name)
    {
        if (byName.ContainsKey(name))
            return (int[])byName[name];
        // An unknown name gives a one-element array holding 0.
        return new int[1];
    }
    public virtual string GetFirstName(int id)
    {
        if (byIndex.ContainsKey(id))
            return (string)((ArrayList)byIndex[id])[0];
        // An unknown index falls back to a fixed resource string.
        return ResourceStrings.GetString(-1405744654);
    }
    public virtual string[] GetNames(int id)
    {
        if (byIndex.ContainsKey(id))
            return (string[])((ArrayList)byIndex[id]).ToArray(typeof(string));
        return new string[] { ResourceStrings.GetString(-1405744654) };
    }
    internal void Add2(string name, int[] arr)
    {
        // Adding a name again replaces its array, but earlier index lists still hold the name. A
        // repeated index in arr, such as {1, 1}, adds the name to index 1's list twice.
        byName[name] = arr;
        foreach (int id in arr)
        {
            if (!byIndex.ContainsKey(id))
                byIndex.Add(id, new ArrayList());
            ((ArrayList)byIndex[id]).Add(name);
        }
    }
    internal int[] GetKeys()
    {
        var keys = new ArrayList();
        foreach (int key in byIndex.Keys)
            keys.Add(key);
        // The keys come out in Hashtable enumeration order, which is not sorted.
        return (int[])keys.ToArray(typeof(int));
    }
}
