/*
 * Holds a list of items in two forms: arguments keeps the items as given and is what zip()
 * returns. keys is a set of ResourceKey2 used by ContainsItem, Count and ToList. The static From
 * methods turn objects, streams or map entries into a ValueSet through ArgumentList.
 */
using System.Collections.Generic;

internal sealed class ValueSet : NodeBase2
{
    readonly ArgumentList arguments;
    /// <summary>
    /// Duplicates collapse here but stay in arguments, so Count() can be smaller than the number of
    /// items in zip().
    /// </summary>
    readonly HashSet<ResourceKey2> keys = new HashSet<ResourceKey2>();

    ValueSet(ArgumentList arguments)
    {
        this.arguments = arguments;
        foreach (NodeBase2 item in arguments)
        {
            var key = ResourceKey2.eocj(item);
            keys.Add(key);
        }
    }

    public ValueSet(params uce[] items)
    {
        // Array covariance lets the uce array stand as NodeBase2[] with no copy.
        NodeBase2[] nodes = items;
        this.arguments = new ValueCollection2(nodes);
        foreach (var item in items)
        {
            keys.Add((ResourceKey2)item);
        }
    }

    public ValueSet(IEnumerable<ResourceKey2> items)
    {
        ItemList5 list = new ItemList5();
        foreach (ResourceKey2 item in items)
        {
            list.eivr(item);
            keys.Add(item);
        }

        this.arguments = new ValueCollection2(list);
    }

    /// <summary>
    /// null gives null, and a ValueSet comes back as is. A CacheKey is converted and passed through
    /// again; anything else goes to ArgumentList.amml.
    /// </summary>
    public static ValueSet FromObject(object value)
    {
        if (value == null)
        {
            return null;
        }

        var valueSet = value as ValueSet;
        if (valueSet != null)
        {
            return valueSet;
        }

        var cacheKey = value as CacheKey;
        if (cacheKey != null)
        {
            return FromObject(CacheKey.ConvertKey(cacheKey));
        }

        return new ValueSet(ArgumentList.amml(value));
    }

    public static ValueSet FromSource(SourceStream source, bool flag)
    {
        return new ValueSet(ArgumentList.amml(source, flag));
    }

    public static ValueSet FromMask(SourceStream source, bool flag)
    {
        return new ValueSet(ArgumentList.ammm(source, flag));
    }

    public static ValueSet FromRef(OrderedMap2 map)
    {
        return FromObject(OrderedMap2.LookupEntry(map, OrderedMap2.ConstantKey21));
    }

    public bool ContainsItem(uce item)
    {
        return keys.Contains((ResourceKey2)item);
    }

    public IList<ResourceKey2> ToList()
    {
        // A new list, so callers can change it without touching the set; its order follows the
        // HashSet.
        return new List<ResourceKey2>(keys);
    }

    public int Count()
    {
        return keys.Count;
    }

    public override AsnObject zip()
    {
        return arguments;
    }
}
