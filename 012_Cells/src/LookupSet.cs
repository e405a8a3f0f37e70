/*
 * Holds a set of object identifiers in two forms. Members keeps the sequence form that GetIdentity
 * returns, and ItemMap maps each identifier to itself for lookups. The map keys collapse repeats,
 * so GetCount, ToArrayList and ToList see each distinct identifier once while Members keeps every
 * element. CreateFromObject passes an existing LookupSet through, unwraps an EffectEntry, returns
 * null for null, and otherwise builds from an ElementSet.
 */
using System;
using System.Collections;

internal sealed class LookupSet : SerializableBase
{
    internal readonly ElementSet Members;
    internal readonly IDictionary ItemMap = StreamUtil.CreateDictionary();

    private LookupSet(ElementSet collection)
    {
        this.Members = collection;
        foreach (object element in collection)
        {
            // Each element must be a SerializableBase, or the cast throws.
            ObjectIdentifier identifier = ObjectIdentifier.FromObject((SerializableBase)element);
            this.ItemMap[identifier] = identifier;
        }
    }

    public LookupSet(params aro[] objs)
    {
        this.Members = new DerSequence(objs);
        object[] array = objs;
        for (int i = 0; i < array.Length; i++)
        {
            aro item = (aro)array[i];
            // Items are used as keys just as given, without going through ObjectIdentifier.
            this.ItemMap[item] = item;
        }
    }

    public LookupSet(IEnumerable collection)
    {
        ElementCollection elements = new ElementCollection();
        foreach (object item in collection)
        {
            ObjectIdentifier identifier = ObjectIdentifier.FromObject(item);
            // The sequence and the map are filled in the same pass, so a repeated item appears
            // twice in Members but once in ItemMap.
            elements.xgz(identifier);
            this.ItemMap[identifier] = identifier;
        }
        this.Members = new DerSequence(elements);
    }

    public static LookupSet CreateFromSource(Source enumerable, bool preserveEmpty)
    {
        return LookupSet.CreateFromObject(ElementSet.FromAsn1Object(enumerable, preserveEmpty));
    }

    public static LookupSet CreateFromObject(object obj)
    {
        if (obj is LookupSet)
        {
            return (LookupSet)obj;
        }
        if (obj is EffectEntry)
        {
            return LookupSet.CreateFromObject(EffectEntry.acah((EffectEntry)obj));
        }
        if (obj == null)
        {
            return null;
        }
        return new LookupSet(ElementSet.FromObject(obj));
    }

    public static LookupSet CreateFromHandle(AlertData set)
    {
        return LookupSet.CreateFromObject(AlertData.bpae(set, AlertData.bozp));
    }

    public bool Contains(aro obj)
    {
        // Membership is by dictionary key, so the result depends on the key type's equality and
        // hash code.
        return this.ItemMap.Contains(obj);
    }

    public ArrayList ToArrayList()
    {
        // Each call builds a new list from the map's values, so changing that list does not alter
        // the set.
        return new ArrayList(this.ItemMap.Values);
    }

    public IList ToList()
    {
        return StreamUtil.CopyToList(this.ItemMap.Values);
    }

    public int GetCount()
    {
        return this.ItemMap.Count;
    }

    public override Asn1Object GetIdentity()
    {
        return this.Members;
    }
}
