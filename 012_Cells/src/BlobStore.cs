/*
 * Holds a raw byte payload, an optional table of byte arrays looked up by string key, and the
 * resource kind it reports, which defaults to adgx. CopyFrom makes a new copy of the payload
 * array, builds a new key table, and copies the kind.
 */
using System;
using System.Collections;
using System.Windows.Forms;

internal sealed class BlobStore : ShapeElement3
{
    internal byte[] data;
    internal Hashtable index;
    internal ResourceKind kind = ResourceKind.adgx;

    internal BlobStore(CellData cell) : base(cell)
    {
    }

    internal BlobStore(CellData cell, byte[] data, ResourceKind kind) : base(cell)
    {
        this.data = data;
        this.kind = kind;
    }

    internal override ResourceKind GetElementKind()
    {
        return kind;
    }

    /// <summary>
    /// Returns null when no table has been set, and also for a missing key, because a Hashtable
    /// indexer gives null for absent keys. The cast throws if a stored value is not a byte array.
    /// </summary>
    public byte[] Lookup(string key)
    {
        if (index != null)
        {
            return (byte[]) index[key];
        }
        return null;
    }

    [Toggle(true)]
    public override byte[] SerializedBytes
    {
        get
        {
            return data;
        }
    }

    public override ValueKind7 Format()
    {
        return ValueKind7.clpc;
    }

    internal override int Rank(PropertyId property)
    {
        return 0;
    }

    internal override void CopyFrom(ShapeElement3 element, CopyContext context)
    {
        // The cast throws InvalidCastException when the element is not a BlobStore.
        BlobStore other = (BlobStore)element;
        if (other.data != null)
        {
            // The expression simplifies to the source length, so the whole payload is copied into
            // a fresh array.
            this.data = new byte[(other.data.Length - 1) + 1];
            Array.Copy(other.data, 0, this.data, 0, this.data.Length);
        }
        if (other.index != null)
        {
            this.index = new Hashtable();
            checked
            {
                // Only the table is new. Its byte-array values are added by reference, so both
                // elements share the same arrays.
                foreach (string text in other.index.Keys)
                {
                    this.index.Add(text, other.index[text]);
                }
            }
        }
        this.kind = other.kind;
    }
}
