/*
 * Holds a pair of a resource key and a node. The pair can be created directly, returned from an
 * existing instance, or parsed from a two-item argument list, and it is turned back into a
 * two-element sequence on demand.
 */
using System;

internal sealed class ObjectPair3 : NodeBase2
{
    private readonly ResourceKey2 _first;

    private readonly NodeBase2 _second;

    private ObjectPair3(ArgumentList items)
    {
        int count = items.Count;
        // Exactly two items are required; any other count throws an ArgumentException whose
        // message ends with that count.
        if (count != 2)
        {
            throw new ArgumentException(StringTable2.Lookup(-2077907819) + count, StringTable2.Lookup(-2077921822));
        }
        _first = ResourceKey2.GetInstance(items[0]);
        _second = items[1];
    }

    public ObjectPair3(ResourceKey2 first, NodeBase2 second)
    {
        _first = first ?? throw new ArgumentNullException(StringTable2.Lookup(-2077922273));
        _second = second ?? throw new ArgumentNullException(StringTable2.Lookup(-2077922284));
    }

    public static ObjectPair3 FromObject(object obj)
    {
        // Null maps to null and an existing ObjectPair3 is returned as is; anything else is parsed
        // into a new pair.
        if (obj == null)
        {
            return null;
        }
        if (obj is ObjectPair3 pair)
        {
            return pair;
        }
        return new ObjectPair3(ArgumentList.FromObject(obj));
    }

    public static ObjectPair3 FromSource(SourceStream source, bool isExplicit)
    {
        return new ObjectPair3(ArgumentList.FromStream(source, isExplicit));
    }

    public static ObjectPair3 FromSourceReversed(SourceStream source, bool isExplicit)
    {
        // Differs from FromSource only in which ArgumentList reader parses the stream.
        return new ObjectPair3(ArgumentList.ReadFromStream(source, isExplicit));
    }

    public ResourceKey2 First()
    {
        return _first;
    }

    public NodeBase2 Second()
    {
        return _second;
    }

    public AsnObject ZipSecond()
    {
        return _second.ToSequence();
    }

    /// <summary>
    /// Builds a new ValueCollection2 from both parts on every call.
    /// </summary>
    public override AsnObject ToSequence()
    {
        return new ValueCollection2(_first, _second);
    }
}
