using global::System;
using global::System.Diagnostics;
using global::System.Linq;

#pragma warning disable 1591

/// <summary>
/// A key holding a set of versioned items and the version of the first of them.
/// </summary>
internal sealed class VersionSet : KeyBase, IEquatable<VersionSet>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly int mMajor;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly int mMinor;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly DecorationKey[] mItems;

    /// <summary>
    /// Initializes a new instance of the <see cref="VersionSet"/> class.
    /// </summary>
    /// <param name="items">The items.</param>
    public VersionSet(DecorationKey[] items)
        : this(items, ChunkTag.None)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="VersionSet"/> class.
    /// </summary>
    /// <param name="items">The items.</param>
    /// <param name="tag">The chunk tag.</param>
    public VersionSet(DecorationKey[] items, ChunkTag tag)
        : base(KeyKind.VersionSet, tag)
    {
        ArgumentChecks2.CheckNotNull(items, StringTable2.Lookup(-2076845571));

        // The set must not be empty, because the version is read from the first item.
        ArgumentChecks2.CheckArgument(items.Length != 0, StringTable2.Lookup(-2076845571), StringTable2.Lookup(-2077859919));

        // The first item carries the version of the whole set.
        mMajor = items[0].GetLevelFrom();
        mMinor = items[0].GetLevelTo();

        mItems = items;

        // At least one item must differ from the first item's version. A set where every item
        // shares one version is rejected.
        ArgumentChecks2.CheckState(items.Any(IsDifferentVersion), StringTable2.Lookup(-2076845571),
            StringTable2.Lookup(-2077859889));
    }

    public int GetMajor()
    {
        return mMajor;
    }

    public int GetMinor()
    {
        return mMinor;
    }

    public DecorationKey[] GetItems()
    {
        return mItems;
    }

    public override bool Equals(KeyBase other)
    {
        VersionSet versionSet = other as VersionSet;
        return versionSet != null && Equals(versionSet);
    }

    ///<inheritdoc />
    public bool Equals(VersionSet other)
    {
        if (other == null)
            return false;

        if (ReferenceEquals(this, other))
            return true;

        // Equality covers the base key, the version, and the items in order.
        return base.Equals((KeyBase)other) && GetMajor() == other.GetMajor() && GetMinor() == other.GetMinor() &&
               GetItems().SequenceEqual(other.GetItems());
    }

    public override bool Equals(object obj)
    {
        VersionSet versionSet = obj as VersionSet;
        return versionSet != null && Equals(versionSet);
    }

    public override int GetHashCode()
    {
        // The hash includes the item array as passed. Whether it matches SequenceEqual depends on
        // HashCombiner3's handling of arrays.
        return HashCombiner3.Combine(GetKind(), GetMajor(), GetMinor(), GetItems());
    }

    bool IsDifferentVersion(DecorationKey item)
    {
        return item.GetLevelFrom() != GetMajor() || item.GetLevelTo() != GetMinor();
    }
}
