/*
 * Holds an image resource section as an ordered list plus a per-type lookup cache. ReadFrom reads
 * a 4-byte big-endian length, then either skips that many bytes or loads resources until exactly
 * that many are consumed. WriteTo writes the summed length and then each resource, with every
 * resource switched to the Saving state during the write and back to Normal afterwards. The
 * Resources setter, used for JSON, and AddResource both clear the cache, so TryGetResource rescans
 * after any change made through them.
 */
using System;
using System.Linq;
using Newtonsoft.Json;
using System.Collections.Generic;
using SelneNo.CoreExceptions.ImageFormats;

/// <summary>
/// List order is the write order; the type cache fills only from lookups.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
[Tag]
internal sealed class PsdResourceCollection
{
    /// <summary>
    /// Maps a requested type to the first list entry assignable to it, or to null when none
    /// matched. Null results are cached too, so a miss is remembered until the cache is cleared.
    /// </summary>
    private readonly Dictionary<Type, PsdResource> resourcesByType;

    private readonly List<PsdResource> resources;

    [JsonConstructor]
    public PsdResourceCollection()
    {
        resources = new List<PsdResource>();
        resourcesByType = new Dictionary<Type, PsdResource>();
    }

    /// <summary>
    /// Keeps the given list itself rather than a copy. ReadFrom passes lists it built and holds
    /// nowhere else.
    /// </summary>
    private PsdResourceCollection(List<PsdResource> resources)
    {
        if (resources == null) throw new ArgumentNullException(StringDecoder.DecodeString(312872966));
        this.resources = resources;
        resourcesByType = new Dictionary<Type, PsdResource>();
    }

    public int GetDataLength()
    {
        int length = SumLengths(this.resources.ToArray());
        return length;
    }

    [JsonProperty]
    public PsdResource[]
        Resources {
        get
        {
            PsdResource[] items = this.resources.ToArray();
            return items;
        }
        set
        {
            // The cache is dropped along with the list, so no lookup can return a replaced
            // resource. A null value leaves the collection empty.
            this.resourcesByType.Clear();
            this.resources.Clear();
            PsdResource[] items = value;
            if (items != null)
            {
                resources.AddRange(value);
            }
        }
    }

    /// <summary>
    /// A null array sums to 0. For two resources with total sizes 12 and 20, the result is 32.
    /// </summary>
    public static int SumLengths(PsdResource[] resources)
    {
        var total = 0;
        if (resources != null) {
            foreach (PsdResource resource in resources)
            {
                total += resource.GetTotalSize();
            }
        }
        return total;
    }

    public static PsdResourceCollection ReadFrom(SelneNo.StreamContainer stream,
                                                 bool skipResources)
    {
        if (stream == null) throw new ArgumentNullException(StringDecoder.DecodeString(312872989));
        byte[] lengthBytes = new byte[4];
        if (stream.Read(lengthBytes) !=
            lengthBytes.Length) {
            throw new PsdImageException(
                                        StringDecoder.DecodeString(312872976));
        }
        var length = ByteOrderConverter.ReadInt32BigEndian(lengthBytes, 0);
        // end is the absolute stream position where the section stops. For example, position 26
        // after the prefix with length 100 gives end 126.
        var end = stream.Position + length;
        var items = new List<PsdResource>();
        // Skipping seeks past the section and returns an empty collection, so every TryGetResource
        // on it finds nothing.
        if (skipResources) {
            stream.Seek(end,
                        SelneNo.SeekOrigin.Begin);
            return new PsdResourceCollection(items);
        }
        // Whole resources are read until end is reached. A resource that runs past end leaves the
        // position beyond it, and the equality check below rejects that.
        while (stream.Position < end)
        {
            PsdResource resource = ImageLoader.LoadImage(stream);
            items.Add(resource);
        }
        if (stream.Position !=
            end)
        {
            throw new PsdImageException(
                                        StringDecoder.
                                        DecodeString(312873982));
        }
        return new PsdResourceCollection(items);
    }

    public void WriteTo(SelneNo.StreamContainer stream,
                        int options)
    {
        if (stream == null)
        {
            throw new ArgumentNullException(
                                            StringDecoder.
                                            DecodeString(312873919));
        }
        // The finally block restores Normal even when a write throws partway through.
        try
        {
            foreach (PsdResource resource in resources)
            {
                resource.SetState(
                                  PsdResource.ResourceState.
                                  Saving);
            }
            // The prefix must equal the bytes that the Write calls below produce, or ReadFrom's
            // end check will fail on this output.
            stream.Write(ByteOrderConverter.Int32ToBigEndianBytes(
                                                                  GetDataLength()));
            foreach (PsdResource resource in resources)
            {
                resource.Write(stream);
            }
        }
        finally
        {
            foreach (PsdResource resource in resources)
            {
                resource.SetState(
                                  PsdResource.ResourceState.
                                  Normal);
            }
        }
    }

    /// <summary>
    /// Returns the first match in list order and caches it, including a null miss. For a list [A,
    /// B1, B2] where B1 and B2 are both of type B, asking for B yields B1.
    /// </summary>
    internal bool TryGetResource<T>(out T resource)
        where T : PsdResource
    {
        var type = typeof(T);
        PsdResource cached;
        if (resourcesByType.TryGetValue(type, out cached))
        {
            resource = cached as
                T;
            return resource !=
                   null;
        }
        resource = null;
        foreach (PsdResource item in resources)
        {
            resource = item as
                T;
            if (resource == null)
            {
                continue;
            }
            break;
        }
        resourcesByType[type] = resource;
        return resource !=
               null;
    }

    /// <summary>
    /// Appends and drops the cache, so later lookups see the added resource in list order.
    /// </summary>
    internal void AddResource(PsdResource resource)
    {
        if (resource == null) throw new ArgumentNullException(StringDecoder.DecodeString(312873906));
        resources.Add(resource);
        resourcesByType.Clear();
    }
}
