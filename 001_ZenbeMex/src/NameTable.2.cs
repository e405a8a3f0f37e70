/*
 * Gives sequential integer ids to NameKey values. A parallel list holds a NameMethod at the same
 * index, and an IndexMap finds the id for a key. ResolveNameId returns an existing id or appends
 * the key.
 */
using System.Collections.Generic;

internal sealed class NameTable
{
    internal NameTable(bool imports)
    {
        // With imports, NameKey.Empty takes id 0, so the first name resolved afterwards gets 1,
        // and resolving that name again returns 1.
        if (imports) AddName(NameKey.Empty);
    }

    internal int ResolveNameId(NameKey name)
    {
        int result = indexById[name];
        return IndexMap<NameKey>.IsMissing(result) ? AddName(name) : result;
    }

    internal int AddName(NameKey name)
    {
        return AddName(name, null);
    }

    internal int AddName(NameKey name, NameMethod method)
    {
        // Appends without checking for the key. A duplicate gets a new id and the map then points
        // to it, while the older id can still be read by index.
        names.Add(name);
        int num = names.Count - 1;
        indexById[name] = num;
        methodsById.Add(method);
        return num;
    }

    internal int NameCount() => names.Count;

    /// <summary>
    /// Out-of-range ids return NameKey.Empty here and null from MethodByNameId instead of throwing.
    /// </summary>
    internal NameKey this[int id] => id >= 0 && id < names.Count ? names[id] : NameKey.Empty;

    internal NameMethod MethodByNameId(int id) => id >= 0 && id < names.Count ? methodsById[id] : null;

    private readonly List<NameKey> names = new List<NameKey>();
    private readonly List<NameMethod> methodsById = new List<NameMethod>();
    private readonly IndexMap<NameKey> indexById = new IndexMap<NameKey>();
}
