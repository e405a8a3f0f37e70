/*
 * Assigns integer ids to byte arrays so that arrays with equal contents share one id, and finds
 * arrays again by id. Entries live in one list that is searched linearly. Each entry caches a hash
 * taken from the Guid that GuidHelper computes, so content lookups compare hashes before bytes.
 * Ids from GetOrAddId count up from 1, while AddEntry stores a caller-chosen id as given. WriteXml
 * emits the entries in insertion order as Base64 child elements, and only when the reader is a
 * LazyStreamReader.
 */
using System;
using System.Collections.Generic;
using SelneNo;
using SelneNo.ImageOptions;

internal sealed class ByteArrayRegistry
{
    private ReaderBase reader;
    private System.Collections.Generic.List<ByteArrayRegistry.RegistryEntry> entries = new System.Collections.Generic.List<ByteArrayRegistry.RegistryEntry>();
    private int nextId = 1;
    public ByteArrayRegistry(ReaderBase reader)
    {
        this.reader = reader;
    }
    /// <summary>
    /// No check is made for an existing id or equal data, and nextId is left as it is.
    /// </summary>
    public void AddEntry(int id, byte[] data)
    {
        entries.Add(new ByteArrayRegistry.RegistryEntry(id, data));
    }
    public int GetOrAddId(byte[] data)
    {
        ByteArrayRegistry.RegistryEntry entry;
        // Hashes are compared first and then the bytes, so only equal arrays share one id.
        if (TryFind(data, out entry))
        {
            return entry.GetId();
        }

        // A new id is taken only after the search fails. The first two distinct arrays get 1 and
        // 2, and a third array equal to the first returns 1.
        entry = new ByteArrayRegistry.RegistryEntry(nextId++, data);
        entries.Add(entry);
        return entry.GetId();
    }
    public byte[] GetById(int id)
    {
        ByteArrayRegistry.RegistryEntry entry;
        // If AddEntry stored the same id twice, the first entry wins. An unknown id throws
        // ArgumentException with the id in its message.
        if (TryFind(id, out entry))
        {
            return entry.GetData();
        }

        throw new System.ArgumentException(string.Format(StringTable.GetString(1522548754), id));
    }
    private bool TryFind(byte[] data, out ByteArrayRegistry.RegistryEntry result)
    {
        // Passing null throws NullReferenceException here, because the hash reads data.Length.
        int hash = ComputeHash(data);
        foreach (ByteArrayRegistry.RegistryEntry entry in entries)
        {
            if (entry.GetHash() == hash && ArrayHelper.ArrayEquals(entry.GetData(), data))
            {
                result = entry;
                return true;
            }
        }

        result = null;
        return false;
    }
    private bool TryFind(int id, out ByteArrayRegistry.RegistryEntry result)
    {
        foreach (ByteArrayRegistry.RegistryEntry entry in entries)
        {
            if (entry.GetId() == id)
            {
                result = entry;
                return true;
            }
        }

        result = null;
        return false;
    }
    private static int ComputeHash(byte[] data)
    {
        return GuidHelper.ComputeGuid(data).GetHashCode();
    }
    internal void WriteXml()
    {
        if (entries.Count == 0)
        {
            return;
        }

        // Any other reader type makes this method write nothing.
        LazyStreamReader lazyReader = reader as LazyStreamReader;
        if (lazyReader != null)
        {
            lazyReader.Reader().WriteStartElement(StringTable.GetString(1522737984));
            foreach (ByteArrayRegistry.RegistryEntry entry in entries)
            {
                lazyReader.Reader().WriteStartElement(StringTable.GetString(1522730249));
                lazyReader.Reader().WriteAttribute(StringTable.GetString(1523055192), entry.GetId());
                string encoded = System.Convert.ToBase64String(entry.GetData());
                lazyReader.Reader().WriteString(encoded);
                lazyReader.Reader().WriteEndElement();
            }
            lazyReader.Reader().WriteEndElement();
        }
    }
    private sealed class RegistryEntry
    {
        private readonly int id;
        private readonly int hash;
        private readonly byte[] data;
        public RegistryEntry(int id, byte[] data)
        {
            this.id = id;
            this.data = data;
            // A null array keeps hash 0 and can still be stored through AddEntry.
            if (data != null)
            {
                hash = ByteArrayRegistry.ComputeHash(data);
            }
        }
        public int GetHash()
        {
            return hash;
        }
        public int GetId()
        {
            return id;
        }
        public byte[] GetData()
        {
            return data;
        }
    }
}
