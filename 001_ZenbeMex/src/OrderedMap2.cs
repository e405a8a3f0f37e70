/*
 * Holds style properties as an ordered list of keys plus a dictionary that maps each key to a
 * CacheKey carrying a flag and a payload. The list fixes the output order and the dictionary
 * serves lookups, and every constructor fills both together. Maps are built from argument lists of
 * two- or three-element items, from a dictionary, or from parallel lists. The static Coerce,
 * TryConvert and FromSource helpers turn other node types into a map. ToSequence writes the map
 * back out as a value collection, and ToFiltered does the same without the ConstantKey35 entry.
 */
using System;
using System.Collections.Generic;

internal sealed partial class OrderedMap2 : NodeBase2
{
    /// <summary>
    /// Key order as given at construction. Each key here has an entry in values, which the values
    /// indexer in ToSequence, ToFiltered, HasFlaggedKey and CollectKeys relies on.
    /// </summary>
    readonly List<ResourceKey2> keys;
    readonly Dictionary<ResourceKey2, CacheKey> values = new Dictionary<ResourceKey2, CacheKey>();

    /// <summary>
    /// Each item must convert to a list of name, optional flag and value. For a three-element item
    /// the middle element decides the flag, and a two-element item always gets false. The value is
    /// always the last element.
    /// </summary>
    private OrderedMap2(ArgumentList props)
    {
        keys = new List<ResourceKey2>();

        foreach (NodeBase2 el in props)
        {
            var container = ArgumentList.amml((object)el);

            // Any other element count is rejected with an ArgumentException that names the count.
            if (container.Count < 2 || container.Count > 3)
            {
                throw new ArgumentException("Incorrect number of the elements in the collection: " + container.Count);
            }

            ResourceKey2 name = ResourceKey2.eocj((object)container[0]);

            bool important = container.Count == 3 && FontSource.FromObject(container[1]).IsTrue();
            ByteSource2 value = ByteSource2.cqyu((object)container[container.Count - 1]);

            // A repeated name is caught here, so the exception names the property instead of
            // coming from Dictionary.Add.
            if (values.ContainsKey(name))
            {
                throw new ArgumentException(string.Format("Property with name: {0} already exists", name));
            }

            // Both collections are updated together so that keys and values stay in step.
            this.values.Add(name, new CacheKey(important, value));
            keys.Add(name);
        }
    }

    /// <summary>
    /// Passes null names on, so the order comes from the dictionary's own Keys enumeration.
    /// </summary>
    public OrderedMap2(IDictionary<ResourceKey2, CacheKey> props)
        : this(null, props)
    {
    }

    /// <summary>
    /// When propNames is given, it decides both the order and which entries are copied. Each name
    /// must exist in props, or the indexer throws. A repeated name makes Dictionary.Add throw.
    /// </summary>
    public OrderedMap2(IList<ResourceKey2> propNames, IDictionary<ResourceKey2, CacheKey> props)
    {
        if (propNames == null)
            keys = new List<ResourceKey2>(props.Keys);
        else
            keys = new List<ResourceKey2>(propNames);

        foreach (var el in keys)
        {
            this.values.Add(el, props[el]);
        }
    }

    /// <summary>
    /// Pairs names and values by position, so the i-th name gets the i-th value. props must have at
    /// least as many items as propNames, and any extra values are ignored.
    /// </summary>
    public OrderedMap2(IList<ResourceKey2> propNames, IList<CacheKey> props)
    {
        keys = new List<ResourceKey2>(propNames);

        int index = 0;
        foreach (var el in keys)
        {
            this.values.Add(el, props[index++]);
        }
    }

    public static readonly ResourceKey2 ConstantKey1 = new ResourceKey2("text-align");

    public static readonly ResourceKey2 ConstantKey2 = new ResourceKey2("border-left-color");

    public static readonly ResourceKey2 ConstantKey3 = new ResourceKey2("border");

    public static readonly ResourceKey2 ConstantKey4 = new ResourceKey2("border-width");

    public static readonly ResourceKey2 ConstantKey5 = new ResourceKey2("border-bottom");

    public static readonly ResourceKey2 ConstantKey6 = new ResourceKey2("border-spacing");

    public static readonly ResourceKey2 ConstantKey7 = new ResourceKey2("border-style");

    public static readonly ResourceKey2 ConstantKey8 = new ResourceKey2("border-top");

    public static readonly ResourceKey2 ConstantKey9 = new ResourceKey2("border-bottom-style");

    public static readonly ResourceKey2 ConstantKey10 = new ResourceKey2("border-bottom-width");

    public static readonly ResourceKey2 ConstantKey11 = new ResourceKey2("border-top-style");

    public static readonly ResourceKey2 ConstantKey12 = new ResourceKey2("border-top-width");

    public static readonly ResourceKey2 ConstantKey13 = new ResourceKey2("border-left-style");

    public static readonly ResourceKey2 ConstantKey14 = new ResourceKey2("border-left-width");

    public static readonly ResourceKey2 ConstantKey15 = new ResourceKey2("border-right-style");

    public static readonly ResourceKey2 ConstantKey16 = new ResourceKey2("border-right-width");

    public static readonly ResourceKey2 ConstantKey17 = new ResourceKey2("border-right");

    public static readonly ResourceKey2 ConstantKey18 = new ResourceKey2("border-top-color");

    public static readonly ResourceKey2 ConstantKey19 = new ResourceKey2("border-right-color");

    public static readonly ResourceKey2 ConstantKey20 = new ResourceKey2("border-bottom-color");

    public static readonly ResourceKey2 ConstantKey21 = new ResourceKey2("vertical-align");

    public static readonly ResourceKey2 ConstantKey22 = new ResourceKey2("direction");

    public static readonly ResourceKey2 ConstantKey23 = new ResourceKey2("color");

    /// <summary>
    /// These keys come from DateTypes.aibn.Branch rather than from the ResourceKey2 constructor.
    /// </summary>
    public static readonly ResourceKey2 ConstantKey24 = DateTypes.aibn.Branch("@cd-xaml-color");

    public static readonly ResourceKey2 ConstantKey25 = DateTypes.aibn.Branch("@cd-state");

    public static readonly ResourceKey2 ConstantKey26 = DateTypes.aibn.Branch("@cd-image-orientation");

    public static readonly ResourceKey2 ConstantKey27 = DateTypes.aibn.Branch("@cd-gamut");

    public static readonly ResourceKey2 ConstantKey28 = DateTypes.aibn.Branch("@cd-inverted-colors");

    public static readonly ResourceKey2 ConstantKey29 = DateTypes.aibn.Branch("@cd-prefers-reduced-motion");

    public static readonly ResourceKey2 ConstantKey30 = new ResourceKey2("line-height");

    public static readonly ResourceKey2 ConstantKey31 = new ResourceKey2("border-left");

    public static readonly ResourceKey2 ConstantKey32 = new ResourceKey2("background");

    public static readonly ResourceKey2 ConstantKey33 = new ResourceKey2("margin");

    public static readonly ResourceKey2 ConstantKey34 = new ResourceKey2("background-color");

    /// <summary>
    /// ToFiltered leaves out the entry with this key.
    /// </summary>
    public static readonly ResourceKey2 ConstantKey35 = new ResourceKey2("padding");

    public static readonly ResourceKey2 ConstantKey36 = new ResourceKey2("padding-top");

    /// <summary>
    /// The three Lookup helpers return null for a null map instead of throwing; otherwise they
    /// forward to the instance methods.
    /// </summary>
    public static CacheKey LookupValue(OrderedMap2 map, ResourceKey2 key)
    {
        return map?.GetValue(key);
    }

    public static AsnObject LookupEntry(OrderedMap2 map, ResourceKey2 key)
    {
        return map?.GetEntry(key);
    }

    public static ByteSource2 LookupRecord(OrderedMap2 map, ResourceKey2 key)
    {
        return map?.GetRecord(key);
    }

    /// <summary>
    /// Resolves the value by type. Null gives null, a map is returned as is, and an argument list
    /// is parsed. A SourceStream is converted through StructureFactory and coerced again. Any other
    /// type throws an ArgumentException.
    /// </summary>
    public static OrderedMap2 Coerce(object value)
    {
        if (value == null)
        {
            return null;
        }

        var props = value as OrderedMap2;
        if (props != null)
        {
            return props;
        }

        var p = value as ArgumentList;
        if (p != null)
        {
            return new OrderedMap2(p);
        }

        var enumerable = value as SourceStream;
        if (enumerable != null)
        {
            // The recursive call sends the converted result through the same type checks, so it
            // must end as a map or an argument list.
            return Coerce(StructureFactory.awwv(enumerable).acfe().zip());
        }

        throw new ArgumentException("P_TypeIsNotSupported " + TypeNameFormatter2.akeo(value), "props");
    }

    /// <summary>
    /// FromSource and FromSourceRaw differ only in reading the source with amml or with ammm.
    /// </summary>
    public static OrderedMap2 FromSource(SourceStream source, bool flag)
    {
        return new OrderedMap2(ArgumentList.amml(source, flag));
    }

    /// <summary>
    /// Unlike Coerce, a null node throws here. A node that is neither a map nor convertible to an
    /// argument list gives null instead of an exception.
    /// </summary>
    public static OrderedMap2 TryConvert(NodeBase2 node)
    {
        if (node == null)
        {
            throw new ArgumentNullException(nameof(node));
        }

        OrderedMap2 propertyValues = node as OrderedMap2;
        if (propertyValues != null)
        {
            return propertyValues;
        }

        ArgumentList container = ArgumentList.amml(node);
        if (container != null)
        {
            return new OrderedMap2(container);
        }

        return null;
    }

    public static OrderedMap2 FromSourceRaw(SourceStream source, bool flag)
    {
        return new OrderedMap2(ArgumentList.ammm(source, flag));
    }

    /// <summary>
    /// Gets the size of this collection.
    /// </summary>
    public int Count()
    {
        return keys.Count;
    }

    /// <summary>
    /// GetEntry and GetRecord return null whenever GetValue returns null, through the
    /// null-conditional operator.
    /// </summary>
    public AsnObject GetEntry(ResourceKey2 key) => GetValue(key)?.ToKey();

    public ByteSource2 GetRecord(ResourceKey2 key) => GetValue(key)?.GetPayload();

    /// <summary>
    /// Emits one item per key in keys order. A flagged value gets FontSource.cood between the key
    /// and the payload, making a three-part item. That is the shape the private constructor reads
    /// back as a flag.
    /// </summary>
    public override AsnObject ToSequence()
    {
        var ret = new ItemList5(keys.Count);

        foreach (var el in keys)
        {
            var value = values[el];

            if (value.GetFlag())
            {
                ret.eivr(new ValueCollection2(el, FontSource.cood, value.GetPayload()));
            }
            else
            {
                ret.eivr(new ValueCollection2(el, value.GetPayload()));
            }
        }

        return new ValueCollection2(ret);
    }

    internal ArgumentList ToFiltered()
    {
        // The capacity is one less when ConstantKey35 is present, because that key is skipped
        // below.
        var builder = new ItemList5(keys.Count - (values.ContainsKey(ConstantKey35) ? 1 : 0));

        foreach (var el in keys)
        {
            // Keys for which ConstantKey35.aszc returns true are left out; the rest are written as
            // in ToSequence.
            if (!ConstantKey35.aszc(el))
            {
                var value = values[el];

                if (value.GetFlag())
                {
                    builder.eivr(new ValueCollection2(el, FontSource.cood, value.GetPayload()));
                }
                else
                {
                    builder.eivr(new ValueCollection2(el, value.GetPayload()));
                }
            }
        }

        return new ValueCollection2(builder);
    }

    /// <summary>
    /// Tests to see if specified object has same property values as current object.
    /// </summary>
    /// <param name="map">The object to compare with.</param>
    /// <returns>true if specified object has same property values as current object.</returns>
    public bool MatchesMap(OrderedMap2 map)
    {
        // Equal counts, plus every key of this map matching an equal value in map, means both hold
        // the same entries. Key order is not compared, and a null map throws a
        // NullReferenceException.
        if (values.Count != map.values.Count)
        {
            return false;
        }

        foreach (var el in values)
        {
            if (!el.Value.Equals(map.GetValue(el.Key)))
            {
                return false;
            }
        }

        return true;
    }

    public ResourceKey2[] ToKeyArray()
    {
        return keys.ToArray();
    }

    /// <summary>
    /// GetPlainKeys and GetFlaggedKeys split the keys by flag through CollectKeys, each keeping
    /// keys order.
    /// </summary>
    public ResourceKey2[] GetPlainKeys()
    {
        return this.CollectKeys(false);
    }

    public ResourceKey2[] GetFlaggedKeys()
    {
        return this.CollectKeys(true);
    }

    /// <summary>
    /// Stops at the first flagged value; an empty map gives false.
    /// </summary>
    public bool HasFlaggedKey()
    {
        foreach (var el in keys)
        {
            if (this.values[el].GetFlag())
            {
                return true;
            }
        }

        return false;
    }

    private ResourceKey2[] CollectKeys(bool flagged)
    {
        var temp = new List<ResourceKey2>();
        foreach (var el in keys)
        {
            if (this.values[el].GetFlag() == flagged)
            {
                temp.Add(el);
            }
        }
        return temp.ToArray();
    }
}
