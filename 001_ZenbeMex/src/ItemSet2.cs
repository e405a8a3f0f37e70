/*
 * Collects certificate chains without duplicates, in first-insertion order. The list holds the
 * items, and a parallel hash set of keys decides whether each one is new. AddItem and AddAll
 * insert items as given. AddResolved first swaps in the resolver's result when EntryResolver
 * reports that the item needs resolution. CreateView passes the ordered list to
 * DocumentConversionHelpers.ToResult.
 */
using System.Collections.Generic;

internal sealed partial class ItemSet2
{
    private readonly IPathResolver mResolver;
    private readonly List<CertificateChain> mItems = new List<CertificateChain>();
    /// <summary>
    /// mKeys and mItems change only together in TryAdd, so they must stay in step. Each key in the
    /// set matches exactly one item in the list.
    /// </summary>
    private readonly HashSet<ItemKey> mKeys = new HashSet<ItemKey>();

    internal ItemSet2(IPathResolver resolver)
    {
        mResolver = resolver;
    }

    internal bool AddResolved(CertificateChain item)
    {
        if (item == null)
        {
            throw new System.ArgumentNullException(StringTable2.Lookup(-2077992562));
        }

        return this.TryAdd(this.ResolveIfNeeded(item));
    }

    internal bool AddItem(CertificateChain item)
    {
        if (item == null)
        {
            throw new System.ArgumentNullException(StringTable2.Lookup(-2077992517));
        }

        return this.TryAdd(item);
    }

    /// <summary>
    /// Items go through AddItem one by one. If a later element is null and throws, the earlier
    /// elements stay in the set.
    /// </summary>
    internal void AddAll(IEnumerable<CertificateChain> items)
    {
        if (items == null)
        {
            throw new System.ArgumentNullException(StringTable2.Lookup(-2077992528));
        }

        foreach (var s in items)
        {
            this.AddItem(s);
        }
    }

    internal Asn1Collection CreateView(bool parse)
    {
        return DocumentConversionHelpers.ToResult(this.mItems, false, parse);
    }

    /// <summary>
    /// A null item throws from the ItemKey constructor instead of returning false.
    /// </summary>
    internal bool Contains(CertificateChain item)
    {
        return this.mKeys.Contains(new ItemKey(item));
    }

    /// <summary>
    /// A duplicate is dropped and returns false, and the first copy keeps its position.
    /// </summary>
    private bool TryAdd(CertificateChain item)
    {
        bool isNew = this.mKeys.Add(new ItemKey(item));
        if (isNew)
        {
            this.mItems.Add(item);
        }

        return isNew;
    }

    private CertificateChain ResolveIfNeeded(CertificateChain item)
    {
        if (!EntryResolver.NeedsResolution(item))
        {
            return item;
        }

        // The resolved chain is what gets stored and deduplicated. If Resolve returns null, the
        // ItemKey constructor throws.
        return this.mResolver.Resolve(item.GetCertificate());
    }

    private partial struct ItemKey : System.IEquatable<ItemKey>
    {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly CertificateChain mItem;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly int mHashCode;

        /// <summary>
        /// The hash is computed once, here, so each key hashes the item as it was when the key was
        /// built.
        /// </summary>
        internal ItemKey(CertificateChain item)
        {
            this.mItem = item ?? throw new System.ArgumentNullException(StringTable2.Lookup(-2077992559));
            this.mHashCode = ComputeHash(item);
        }

        public override bool Equals(object o)
        {
            if (o is ItemKey unique)
            {
                return this.IsEqual(unique);
            }

            return false;
        }

        public override int GetHashCode()
        {
            return this.mHashCode;
        }
    }
}
