/*
 * Holds PgpKeyRing entries in _resources, indexed by primary key id, while _ids keeps insertion
 * order for WriteTo and the counts. Lookups scan every ring's keys. WithEntry and WithoutEntry
 * return a new set built from what CopyToDictionary and CopyToList return.
 */
using System;
using System.IO;
using System.Collections;

internal sealed class RecordSet3
{
    private readonly IDictionary _resources;
    private readonly IList _ids;

    private RecordSet3(IDictionary resources, IList ids)
    {
        _resources = resources;
        _ids = ids;
    }

    public RecordSet3(IEnumerable resources)
    {
        _resources = StreamUtil.CreateDictionary();
        _ids = StreamUtil.CreateArrayList();

        foreach (var obj in resources)
        {
            var resource = obj as PgpKeyRing;
            if (resource == null)
            {
                // Any element that is not a PgpKeyRing aborts construction, and a repeated primary
                // key id makes IDictionary.Add throw.
                throw new WrapperException(StreamUtil.GetTypeName(obj) + StringPool.Lookup(-188289025));
            }
            var id = resource.GetPrimaryKey().GetKeyId();
            _resources.Add(id, resource);
            _ids.Add(id);
        }
    }

    public int GetCount()
    {
        return _ids.Count;
    }

    public int GetKeyCount()
    {
        return _ids.Count;
    }

    public IEnumerable GetValues()
    {
        // Values come in dictionary order, which need not be insertion order.
        return new EnumerableWrapper2(_resources.Values);
    }

    public IEnumerable FindByTag(string @string)
    {
        return this.FindByTagWithOptions(@string, false, false);
    }

    public IEnumerable FindByTagMatch(string @string, bool contains)
    {
        return this.FindByTagWithOptions(@string, contains, false);
    }

    public IEnumerable FindByTagWithOptions(string @string, bool contains, bool ignoreCase)
    {
        var list = StreamUtil.CreateArrayList();
        if (ignoreCase)
        {
            // Case folding uppercases both the tag and each user id with the invariant culture.
            @string = StreamUtil.ToUpperInvariant(@string);
        }

        foreach (PgpKeyRing resource in GetValues())
        {
            // A ring is added once for each matching user id, so it can appear more than once.
            foreach (string str in resource.GetPrimaryKey().GetUserIds())
            {
                var innerString = str;
                if (ignoreCase)
                {
                    innerString = StreamUtil.ToUpperInvariant(innerString);
                }

                if (contains)
                {
                    // When contains is set, any ordinal substring matches; otherwise the whole
                    // user id must equal the tag.
                    if (StreamUtil.IndexOfOrdinal(innerString, @string) > -1)
                    {
                        list.Add(resource);
                    }
                }
                else if (innerString.Equals(@string))
                {
                    list.Add(resource);
                }
            }
        }

        return new EnumerableWrapper2(list);
    }

    public Payload2 LookupFirst(long id)
    {
        foreach (PgpKeyRing resource in GetValues())
        {
            // Returns the first key that FindKeyById finds in any ring, searching in GetValues
            // order.
            var key = resource.FindKeyById(id);
            if (key != null)
            {
                return key;
            }
        }

        return null;
    }

    public PgpKeyRing FindEntry(long id)
    {
        // Tries a direct hit on a primary key id first, then falls back to the first ring whose
        // FindKeyById finds the id.
        if (_resources.Contains(id))
        {
            return (PgpKeyRing)_resources[id];
        }

        foreach (PgpKeyRing resource in GetValues())
        {
            if (resource.FindKeyById(id) != null)
            {
                return resource;
            }
        }

        return null;
    }

    public bool ContainsKey(long id)
    {
        return LookupFirst(id) != null;
    }

    public byte[] ToBytes()
    {
        var memoryStream = new MemoryStream();
        this.WriteTo(memoryStream);
        return memoryStream.ToArray();
    }

    public void WriteTo(Stream stream)
    {
        var outputStream = PacketWriter.Wrap(stream);
        // Writes the rings in insertion order, all through the one wrapped stream.
        foreach (long id in _ids)
        {
            ((PgpKeyRing)_resources[id]).WriteTo(outputStream);
        }
    }

    public static RecordSet3 WithEntry(RecordSet3 value, PgpKeyRing resource)
    {
        var id = resource.GetPrimaryKey().GetKeyId();

        // Throws if a ring with the same primary key id is already present.
        if (value._resources.Contains(id))
        {
            throw new ArgumentException(StringPool.Lookup(-188289118));
        }

        IDictionary resources = StreamUtil.CopyToDictionary(value._resources);
        IList ids = StreamUtil.CopyToList(value._ids);

        resources[id] = resource;
        ids.Add(id);
        return new RecordSet3(resources, ids);
    }

    public static RecordSet3 WithoutEntry(RecordSet3 value, PgpKeyRing resource)
    {
        var id = resource.GetPrimaryKey().GetKeyId();

        // The id must already be present, otherwise this throws.
        if (!value._resources.Contains(id))
        {
            throw new ArgumentException(StringPool.Lookup(-188289419));
        }

        IDictionary resources = StreamUtil.CopyToDictionary(value._resources);
        IList ids = StreamUtil.CopyToList(value._ids);

        resources.Remove(id);
        // IList.Remove drops the first matching id, which is the only one because ids are unique.
        ids.Remove(id);
        return new RecordSet3(resources, ids);
    }
}
