/*
 * Holds a record node's plain data fields and packs nine boolean properties into the Flags bit
 * mask, each exposed as a getter/setter overload pair over one bit: 1 Frozen, 2 Locked, 4 Pinned,
 * 8 Shared, 16 Hidden, 32 ReadOnly, 64 Sealed, 128 Nullable, 256 Deferred.
 */
using System.Collections.Generic;

internal sealed class RecordSource : Node
{
    internal int Rank;

    internal string Label;

    internal int Width;

    internal int Height;

    internal int Depth;

    /// <summary>
    /// The accessor pairs below touch only the low nine bits of this mask, and only through HasFlag
    /// and SetFlag.
    /// </summary>
    internal int Flags;

    internal List<Item> Items;

    /// <summary>
    /// Sets the Id and Host members inherited from Node; Items stays null until something assigns
    /// it.
    /// </summary>
    internal RecordSource(ModuleHost host, int id)
    {
        this.Id = id;
        this.Host = host;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override NodeCategory Category()
    {
        return NodeCategory.Record;
    }

    /// <summary>
    /// Changes only the given bit. Example: with Flags = 5 (Frozen, Pinned), Locked(true) ORs in 2
    /// to give 7, and then Frozen(false) ANDs with ~1 to give 6.
    /// </summary>
    private void SetFlag(int flag, bool value)
    {
        if (value)
        {
            this.Flags |= flag;
        }
        else
        {
            this.Flags &= ~flag;
        }
    }

    /// <summary>
    /// True when any bit of flag is set; each accessor passes a single bit.
    /// </summary>
    private bool HasFlag(int flag)
    {
        return (this.Flags & flag) != 0;
    }

    internal bool Frozen()
    {
        return this.HasFlag(1);
    }

    internal void Frozen(bool value)
    {
        this.SetFlag(1, value);
    }

    internal bool Locked()
    {
        return this.HasFlag(2);
    }

    internal void Locked(bool value)
    {
        this.SetFlag(2, value);
    }

    internal bool Pinned()
    {
        return this.HasFlag(4);
    }

    internal void Pinned(bool value)
    {
        this.SetFlag(4, value);
    }

    internal bool Shared()
    {
        return this.HasFlag(8);
    }

    internal void Shared(bool value)
    {
        this.SetFlag(8, value);
    }

    internal bool Hidden()
    {
        return this.HasFlag(16);
    }

    internal void Hidden(bool value)
    {
        this.SetFlag(16, value);
    }

    internal bool ReadOnly()
    {
        return this.HasFlag(32);
    }

    internal void ReadOnly(bool value)
    {
        this.SetFlag(32, value);
    }

    internal bool Sealed()
    {
        return this.HasFlag(64);
    }

    internal void Sealed(bool value)
    {
        this.SetFlag(64, value);
    }

    internal bool Nullable()
    {
        return this.HasFlag(128);
    }

    internal void Nullable(bool value)
    {
        this.SetFlag(128, value);
    }

    internal bool Deferred()
    {
        return this.HasFlag(256);
    }

    internal void Deferred(bool value)
    {
        this.SetFlag(256, value);
    }
}
