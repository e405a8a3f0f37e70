using System;
using System.Collections.Generic;
using ZenviNor;
using ZenviNor.CadExceptions.ImageFormats;

/// <summary>
/// Collection of image resources that can be read from and written to a stream.
/// </summary>
[StringValue]
internal sealed class ImageResourceSet
{
    /// <summary>
    /// Lookup cache filled lazily by TryGetResource; ReplaceAll and Add clear it so stale entries
    /// cannot outlive the list.
    /// </summary>
    private readonly Dictionary<Type, BinaryRecord> resourcesByType;
    private readonly List<BinaryRecord> resources;

    public ImageResourceSet()
    {
        resources = new List<BinaryRecord>();
        resourcesByType = new Dictionary<Type, BinaryRecord>();
    }

    private ImageResourceSet(List<BinaryRecord> items)
    {
        if (items == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923772985));
        }

        resources = items;
        resourcesByType = new Dictionary<Type, BinaryRecord>();
    }

    public int GetLength()
    {
        // Total of the record sizes only; the 4-byte length prefix written by WriteResources is
        // not included.
        return SumLengths(resources.ToArray());
    }

    public BinaryRecord[] ToArray()
    {
        return resources.ToArray();
    }

    /// <summary>
    /// Clears the cache together with the list so no cached record refers to a removed item. A null
    /// array leaves the set empty.
    /// </summary>
    public void ReplaceAll(BinaryRecord[] items)
    {
        resourcesByType.Clear();
        resources.Clear();
        if (items != null)
        {
            resources.AddRange(items);
        }
    }

    /// <summary>
    /// Null input yields 0. Each record contributes GetSize, so the result is the byte count
    /// written after the length prefix.
    /// </summary>
    public static int SumLengths(BinaryRecord[] items)
    {
        int total = 0;
        if (items != null)
        {
            foreach (BinaryRecord item in items)
            {
                total += item.GetSize();
            }
        }

        return total;
    }

    /// <summary>
    /// Reads a 4-byte big-endian section length, then either skips the section or parses records
    /// until its end.
    /// </summary>
    public static ImageResourceSet ReadResources(StreamContainer stream, bool skip)
    {
        if (stream == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923772980));
        }

        byte[] lengthBytes = new byte[4];
        // A short read of the prefix means the stream ends early and is reported as a format
        // error.
        if (stream.Read(lengthBytes) != lengthBytes.Length)
        {
            throw new PsdImageException(ResourceStrings2.GetString(-923772975));
        }

        int length = BigEndianConverter.ReadInt32BigEndian(lengthBytes, 0);
        // Section end is measured from just after the prefix, e.g. position 100 and length 20
        // gives end 124.
        long end = stream.Position + length;
        List<BinaryRecord> items = new List<BinaryRecord>();
        // Skipping still positions the stream after the section and returns an empty set.
        if (skip)
        {
            stream.Seek(end, SeekOrigin.Begin);
            return new ImageResourceSet(items);
        }

        while (stream.Position < end)
        {
            BinaryRecord item = ObjectRegistry2.ReadObject(stream);
            items.Add(item);
        }

        // A record that reads past the declared end leaves the position beyond it and is treated
        // as corrupt.
        if (stream.Position != end)
        {
            throw new PsdImageException(ResourceStrings2.GetString(-923773073));
        }

        return new ImageResourceSet(items);
    }

    public void WriteResources(StreamContainer stream, int reserved)
    {
        if (stream == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923773138));
        }

        // Every record is switched to writing state first and always switched back, even if a
        // write throws.
        try
        {
            foreach (BinaryRecord item in resources)
            {
                item.SetKind(BinaryRecord.RecordState.Writing);
            }

            // Prefix is written before the records, so GetLength must match the bytes the records
            // then write.
            stream.Write(BigEndianConverter.Int32ToBigEndianBytes(GetLength()));
            foreach (BinaryRecord item in resources)
            {
                item.Write(stream);
            }
        }
        finally
        {
            foreach (BinaryRecord item in resources)
            {
                item.SetKind(BinaryRecord.RecordState.Default);
            }
        }
    }

    /// <summary>
    /// Finds the first record of exact or derived type T. The result, even null, is cached, so a
    /// miss is remembered until ReplaceAll or Add.
    /// </summary>
    internal bool TryGetResource<T>(out T resource) where T : BinaryRecord
    {
        Type type = typeof(T);
        BinaryRecord cached;
        if (resourcesByType.TryGetValue(type, out cached))
        {
            // The cast guards against a null cached miss.
            resource = cached as T;
            return resource != null;
        }

        resource = default(T);
        foreach (BinaryRecord item in resources)
        {
            resource = item as T;
            if (resource != null)
            {
                break;
            }
        }

        resourcesByType[type] = resource;
        return resource != null;
    }

    internal void Add(BinaryRecord resource)
    {
        if (resource == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923773133));
        }

        resources.Add(resource);
        // The cache is dropped so later lookups see the added record in list order.
        resourcesByType.Clear();
    }
}
