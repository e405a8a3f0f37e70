/// <summary>
/// Gives subclasses a lazily computed, cached structural hash plus helpers for comparing arrays. On
/// the first GetHashCode, ComputeHash resets the hash, lets the subclass feed its fields through
/// the Add helpers, then applies a final scramble; later calls return the cached value. The helpers
/// mix values in call order, so the order inside AppendHashFields is part of the result.
/// ThrowIfHashed refuses changes once the hash is cached, because a changed field would leave the
/// cached value stale.
/// </summary>
internal abstract class StructuralHashBase
{
    [ZenbeMex.XAttr.SharedReference]
    private readonly LayoutContext4 owner;

    [ZenbeMex.XAttr.CachedState]
    private int hash;

    [ZenbeMex.XAttr.CachedState]
    private bool hashComputed;

    protected abstract void AppendHashFields();

    internal StructuralHashBase(LayoutContext4 owner)
    {
        this.owner = owner;
    }

    protected bool IsEqualTo(object other)
    {
        // Two objects of the same runtime type whose hash codes match count as equal here; field
        // values are not compared.
        return other != null && GetType().Equals(other.GetType()) && GetHashCode() == other.GetHashCode();
    }

    public override int GetHashCode()
    {
        ComputeHash();
        return hash;
    }

    internal void ComputeHash()
    {
        if (!hashComputed)
        {
            // The flag is set before fields are appended. A nested GetHashCode on this object
            // during AppendHashFields therefore returns the partial hash instead of recursing.
            hashComputed = true;
            hash = 0;
            AppendHashFields();
            // Final scramble, for example 1041 becomes 9369, then 9373, then 307143837.
            hash += hash << 3;
            hash ^= hash >> 11;
            hash += hash << 15;
        }
    }

    protected void AddIntHash(int value)
    {
        MixHash(value);
    }

    protected void AddFloatHash(float value)
    {
        MixHash(value.GetHashCode());
    }

    protected void AddBoolHash(bool value)
    {
        MixHash(value.GetHashCode());
    }

    /// <summary>
    /// A null color adds nothing, so passing null hashes the same as skipping the call.
    /// </summary>
    protected void AddObjectHash(ColorValue value)
    {
        if (!(value == null))
        {
            MixHash(value.GetHashCode());
        }
    }

    protected void AddHash<T>(T value)
    {
        if (value != null)
        {
            MixHash(value.GetHashCode());
        }
    }

    /// <summary>
    /// Elements are mixed in index order. A null array adds nothing and null elements are skipped,
    /// so [null, 5] and [5] hash alike.
    /// </summary>
    protected void AddArrayHash<T>(T[] values)
    {
        if (values != null)
        {
            for (int i = 0; i < values.Length; i++)
            {
                T val = values[i];
                AddHash(val);
            }
        }
    }

    protected void AddTabAlignmentsHash(ZenbeMex.TabAlignment[] values)
    {
        if (values != null)
        {
            for (int i = 0; i < values.Length; i++)
            {
                ZenbeMex.TabAlignment value = values[i];
                AddIntHash((int)value);
            }
        }
    }

    protected void AddTabLeadersHash(ZenbeMex.TabLeader[] values)
    {
        if (values != null)
        {
            for (int i = 0; i < values.Length; i++)
            {
                ZenbeMex.TabLeader value = values[i];
                AddIntHash((int)value);
            }
        }
    }

    protected void AddIntArrayHash(int[] values)
    {
        if (values != null)
        {
            for (int i = 0; i < values.Length; i++)
            {
                int value = values[i];
                AddIntHash(value);
            }
        }
    }

    /// <summary>
    /// Adds the value, then stirs. Starting from 0, MixHash(1) gives 1, then 1025, then 1041.
    /// </summary>
    protected void MixHash(int value)
    {
        hash += value;
        Stir();
    }

    private void Stir()
    {
        hash += hash << 10;
        hash ^= hash >> 6;
    }

    /// <summary>
    /// The same reference, including two nulls, counts as equal. A single null or a length mismatch
    /// does not. Elements are compared in order with object.Equals.
    /// </summary>
    protected static bool ArraysEqual<T>(T[] first, T[] second)
    {
        if (first == second)
        {
            return true;
        }
        if (first == null || second == null)
        {
            return false;
        }
        if (first.Length != second.Length)
        {
            return false;
        }
        for (int i = 0; i < first.Length; i++)
        {
            T val = first[i];
            T other = second[i];
            if (!object.Equals(val, other))
            {
                return false;
            }
        }
        return true;
    }

    protected static bool TabAlignmentsEqual(ZenbeMex.TabAlignment[] first, ZenbeMex.TabAlignment[] second)
    {
        if (first == second)
        {
            return true;
        }
        if (first == null || second == null)
        {
            return false;
        }
        if (first.Length != second.Length)
        {
            return false;
        }
        for (int i = 0; i < first.Length; i++)
        {
            if (first[i] != second[i])
            {
                return false;
            }
        }
        return true;
    }

    protected static bool TabLeadersEqual(ZenbeMex.TabLeader[] first, ZenbeMex.TabLeader[] second)
    {
        if (first == second)
        {
            return true;
        }
        if (first == null || second == null)
        {
            return false;
        }
        if (first.Length != second.Length)
        {
            return false;
        }
        for (int i = 0; i < first.Length; i++)
        {
            if (first[i] != second[i])
            {
                return false;
            }
        }
        return true;
    }

    protected static bool IntArraysEqual(int[] first, int[] second)
    {
        return ArrayHelper.AreEqual(first, second);
    }

    internal virtual bool IsHashComputed()
    {
        return hashComputed;
    }

    internal LayoutContext4 GetOwner()
    {
        return owner;
    }

    /// <summary>
    /// Throws InvalidOperationException once the hash is cached. Calling it before a field change
    /// keeps the cached hash from going stale.
    /// </summary>
    protected void ThrowIfHashed()
    {
        if (hashComputed)
        {
            throw new System.InvalidOperationException(StringTable.GetString(1246949521));
        }
    }
}
