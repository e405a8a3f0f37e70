/*
 * Collects Binding items without duplicates, keeping them in first-seen order. Each item is
 * wrapped in an ItemKey whose hash is computed once. The key set rejects repeats, and the list
 * keeps the accepted items for ToResult. AddResolved first replaces an unset item with one looked
 * up through the resolver.
 */
using System;
using System.Collections.Generic;

internal sealed partial class UniqueItemCollector
{
    private readonly System.Collections.Generic.HashSet<UniqueItemCollector.ItemKey> keys = new HashSet<UniqueItemCollector.ItemKey>();
    private readonly List<Binding> items = new List<Binding>();
    private readonly IPathResolver resolver;

    internal UniqueItemCollector(IPathResolver resolver)
    {
        this.resolver = resolver;
    }

    internal bool AddResolved(Binding abstractShape)
    {
        if (abstractShape == null)
            throw new ArgumentNullException(StringTable.cgza(1246065403));

        // The resolved item, not the input, is what gets keyed and stored. A null from the
        // resolver makes the ItemKey constructor throw.
        return TryAdd(Resolve(abstractShape));
    }

    internal bool AddItem(Binding abstractShape)
    {
        if (abstractShape == null)
            throw new ArgumentNullException(StringTable.cgza(1246065392));

        return TryAdd(abstractShape);
    }

    internal void AddRange(IEnumerable<Binding> shapes)
    {
        if (shapes == null)
            throw new ArgumentNullException(StringTable.cgza(1246065389));

        // A null element throws from AddItem partway through, and the elements before it stay
        // added.
        foreach (Binding shape in shapes)
            AddItem(shape);
    }

    internal AlgorithmParameters ToResult(bool discardBehaviors)
    {
        return PackageLoader.dfpn(items, false, discardBehaviors);
    }

    internal bool ContainsItem(Binding shape)
    {
        return keys.Contains(new ItemKey(shape));
    }

    private bool TryAdd(Binding abstractShape)
    {
        // The key set decides; the list grows only when the key was new, so items never holds two
        // equal keys.
        bool res = keys.Add(new ItemKey(abstractShape));
        if (res)
            items.Add(abstractShape);
        return res;
    }

    private Binding Resolve(Binding shape)
    {
        if (!LookupHelpers.IsUnset(shape))
            return shape;

        return resolver.ResolveSpec(shape.eelh());
    }

    private partial struct ItemKey : IEquatable<UniqueItemCollector.ItemKey>
    {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly Binding value;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly int hashCode;

        internal ItemKey(Binding val)
        {
            value = val ?? throw new ArgumentNullException(StringTable.cgza(1246065422));
            // The hash is fixed here, so anything that changes ajvp for the value while the key is
            // in the set would break lookups.
            hashCode = ajvp(val);
        }

        public override bool Equals(object obj)
        {
            if (obj is ItemKey)
            {
                ItemKey o = (ItemKey)obj;
                return ajvq(o);
            }
            return false;
        }

        public override int GetHashCode()
        {
            return hashCode;
        }
    }
}
