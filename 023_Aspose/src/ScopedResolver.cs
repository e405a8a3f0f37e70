/// <summary>
/// Supplies AdvanceProvider values from an ArchiveIndex, reading settings from the node returned by
/// index.lkf(). Scale and Tolerance come from that node's profile, and descriptors fall back to
/// Defaults.M when the node has none. ResolveDescriptor turns a flag into an integer key, maps the
/// key to a slot in the lke() node array, and merges that node's descriptor with the lkf() one.
/// Divisions is computed once under a lock. LookupValue asks the index for a fallback sample when
/// the base lookup returns zero.
/// </summary>
internal sealed class ScopedResolver : AdvanceProvider
{
    private ArchiveIndex index;
    private uint divisions;
    /// <summary>
    /// Guards the one-time computation of divisions.
    /// </summary>
    private object syncRoot = new object();

    internal ScopedResolver(ArchiveIndex index)
    {
        this.index = index;
    }

    public override double Scale
    {
        get
        {
            return this.Profile.t;
        }
    }

    public override double Tolerance
    {
        get
        {
            return this.Profile.v;
        }
    }

    public override ProfileInfo Profile
    {
        get
        {
            return this.index.lkf().d().K;
        }
    }

    public override ValueDescriptor Descriptor
    {
        get
        {
            if (this.index.lkf().d().Y != null)
            {
                return this.index.lkf().d().Y;
            }
            return Defaults.M;
        }
    }

    public ValueDescriptor ResolveDescriptor(AccessFlag flag)
    {
        int key;
        if (flag is ValueWrapper)
        {
            key = ((ValueWrapper)flag).GetValue();
        }
        else
        {
            // Any flag that is not a ValueWrapper is cast to AccessKinds, and a flag of any other
            // type throws InvalidCastException here.
            key = this.index.lkj(((AccessKinds)flag).d());
        }

        ContextNode node = this.index.lkf();
        if (this.index.lke() != null && this.index.lke().Length != 0)
        {
            byte slot = this.index.d().ncz().d(key);
            // A slot beyond the array, or an empty or null array, leaves node as the lkf() node.
            if (slot < this.index.lke().Length)
            {
                node = this.index.lke()[(int)slot];
            }
        }

        if (node != this.index.lkf() && node.d().Y != null)
        {
            if (this.index.lkf().d().Y != null)
            {
                return node.d().Y.d(this.index.lkf().d().Y);
            }
            return node.d().Y;
        }

        if (this.index.lkf().d().Y != null)
        {
            return this.index.lkf().d().Y;
        }
        return Defaults.M;
    }

    public override uint Divisions
    {
        get
        {
            // Zero marks the value as not yet computed. If 1.0 / Profile.d() truncates to zero,
            // the value is recomputed on every call.
            if (this.divisions == 0u)
            {
                lock (this.syncRoot)
                {
                    if (this.divisions == 0u)
                    {
                        this.divisions = (uint)(1.0 / this.Profile.d());
                    }
                }
            }
            return this.divisions;
        }
    }

    public override double LookupValue(AccessFlag flag, LookupOptions options)
    {
        double value = base.LookupValue(flag, options);
        if (value == 0.0)
        {
            FallbackSample sample = this.index.GeiFd(flag, options);
            if (sample != null)
            {
                return sample.c();
            }
        }
        return value;
    }

    internal override int GetKeyHash(AccessFlag flag)
    {
        ValueWrapper wrapper = flag as ValueWrapper;
        if (wrapper != null)
        {
            // Hashing the wrapped value makes wrappers that hold the same value hash alike.
            return wrapper.GetValue().GetHashCode();
        }
        return flag.GetHashCode();
    }
}
