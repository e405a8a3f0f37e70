/*
 * Base for keys whose equality and hash code use only the primary KeyKind. Keys with the same kind
 * but different revisions therefore compare equal and share a hash bucket, and the revision,
 * unlike the key, can be changed after construction.
 */
using System;
using System.Diagnostics;

internal abstract class KeyBase : IEquatable<KeyBase>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly KeyKind primaryKey;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ChunkTag revision;

    /// <summary>
    /// The revision starts at 0.
    /// </summary>
    protected KeyBase(KeyKind key)
        : this(key, 0)
    {
    }

    protected KeyBase(KeyKind key, ChunkTag revision)
    {
        this.primaryKey = key;
        this.SetRevision(revision);
    }

    public KeyKind GetKey()
    {
        return this.primaryKey;
    }

    public ChunkTag GetRevision()
    {
        return this.revision;
    }

    public void SetRevision(ChunkTag value)
    {
        this.revision = value;
    }

    /// <summary>
    /// Any object that is not a KeyBase, including null, compares unequal.
    /// </summary>
    public override bool Equals(object obj)
    {
        KeyBase other = obj as KeyBase;
        return other != null && this.Equals(other);
    }

    public virtual bool Equals(KeyBase other)
    {
        if (other == null)
        {
            return false;
        }

        if (object.ReferenceEquals(this, other))
        {
            return true;
        }

        return this.GetKey() == other.GetKey();
    }

    public override int GetHashCode()
    {
        return this.GetKey().GetHashCode();
    }
}
