/*
 * Holds a list of developer entries behind a lock and gives it value semantics. Equality and
 * hashing follow the entries in order, Duplicate copies each entry, and ToBytes writes a count
 * followed by three values per entry. The list given to the constructor is kept, not copied.
 */
using System;
using System.Collections.Generic;

[ConfigurationAttribute(FormatKind.Binary)]
internal sealed class RecordCollection : ICloneable
{
    private readonly object syncRoot = new object();
    [SerializedAttribute]
    private List<DeveloperEntry> entries = new List<DeveloperEntry>();

    [DefaultConstructorAttribute]
    public RecordCollection()
    {
    }

    public RecordCollection(List<DeveloperEntry> entries)
    {
        if (entries == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522760443));
        }

        this.entries = entries;
    }

    /// <summary>
    /// Returns the internal list itself, so callers who read or change it afterwards do so outside
    /// the lock.
    /// </summary>
    public List<DeveloperEntry> GetItems()
    {
        lock (this.syncRoot)
        {
            return this.entries;
        }
    }

    public int GetCount()
    {
        lock (this.syncRoot)
        {
            return this.entries.Count;
        }
    }

    public DeveloperEntry this[int index]
    {
        get
        {
            lock (this.syncRoot)
            {
                return this.entries[index];
            }
        }
        set
        {
            lock (this.syncRoot)
            {
                this.entries[index] = value;
            }
        }
    }

    public static bool operator ==(RecordCollection a, RecordCollection b)
    {
        // Two nulls are equal and a null never equals a non-null collection; otherwise the entries
        // are compared.
        if ((object)a == null)
        {
            return (object)b == null;
        }
        if ((object)b == null)
        {
            return (object)a == null;
        }

        return a.ContentEquals(b);
    }
    public static bool operator !=(RecordCollection a, RecordCollection b)
    {
        return !(a == b);
    }
    public override bool Equals(object obj)
    {
        return obj is RecordCollection && this.ContentEquals((RecordCollection)obj);
    }
    public bool ContentEquals(RecordCollection other)
    {
        // Reads both lists without taking either lock.
        return ListEqualityHelper.SequenceEquals(this.entries, other.entries);
    }
    public override int GetHashCode()
    {
        int hash = 17;
        lock (this.syncRoot)
        {
            if (this.entries != null)
            {
                for (int i = 0; i < this.entries.Count; i++)
                {
                    // Starts at 17 and folds each entry in with ×23: entry hashes 1 and 2 give
                    // 17·23+1 = 392, then 392·23+2 = 9018. Overflow wraps under the default
                    // unchecked context.
                    hash = hash * 23 + this.entries[i].GetHashCode();
                }
            }
        }
        return hash;
    }

    public RecordCollection Duplicate()
    {
        var copies = new List<DeveloperEntry>();
        lock (this.syncRoot)
        {
            for (var i = 0; i < this.entries.Count; i++)
            {
                // Each entry is copied by its own djfv() call, so the depth of the copy depends on
                // that method.
                copies.Add(this.entries[i].djfv());
            }
        }

        return new RecordCollection(copies);
    }

    object ICloneable.Clone()
    {
        return this.Duplicate();
    }

    public byte[] ToBytes()
    {
        List<byte> bytes;
        lock (this.syncRoot)
        {
            if (this.entries == null)
            {
                throw new Exception(StringTable.GetString(1522760428));
            }

            // The leading count is a two-byte ushort capped at 65535, in the machine's byte order
            // as BitConverter gives it.
            bytes = new List<byte>(BitConverter.GetBytes((ushort)System.Math.Min(65535, this.entries.Count)));
            for (var i = 0; i < this.entries.Count; i++)
            {
                bytes.AddRange(BitConverter.GetBytes(this.entries[i].djfn()));
                bytes.AddRange(BitConverter.GetBytes(this.entries[i].djfp()));
                bytes.AddRange(BitConverter.GetBytes(this.entries[i].djft()));
            }
        }

        return bytes.ToArray();
    }
}
