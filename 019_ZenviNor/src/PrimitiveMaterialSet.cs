/*
 * A one-dimensional node in a connection graph, keyed by a material. AddPrimitive creates another
 * set bound to the same graph with this node passed along. GetIndices exposes positions 0 to
 * Count−1 over GetChanges without copying, and IndexOf first applies the owner's change filter.
 * GetEmptyIndices returns an empty array.
 */
using System.Collections;
using System.Collections.Generic;

internal sealed partial class PrimitiveMaterialSet<TMaterial, TTransform, TVertex, TSkin> : ConnectionNodeBase<TMaterial, TTransform, TVertex, TSkin> where TTransform : struct, IVectorTransform where TVertex : struct, IVertexBuffer where TSkin : struct, ISkinWeights
{
    internal override ConnectionNodeBase<TMaterial, TTransform, TVertex, TSkin> AddPrimitive(ConnectionGraph<TMaterial, TTransform, TVertex, TSkin> graph, TMaterial material)
    {
        return new PrimitiveMaterialSet<TMaterial, TTransform, TVertex, TSkin>(graph, this, material);
    }

    public override int GetDimension()
    {
        return 1;
    }

    public override IReadOnlyList<int> GetIndices()
    {
        return new IndexRange<Change<TTransform, TVertex, TSkin>>(GetChanges());
    }

    public override int IndexOf(Change<TTransform, TVertex, TSkin> change)
    {
        // A change the owner's filter rejects reports −1, as if absent, without any search; with
        // no filter, every change is searched.
        if (GetOwner().GetChangeFilter() != null && !GetOwner().GetChangeFilter().Accepts(ref change))
        {
            return -1;
        }
        return FindIndex(in change);
    }

    public override IReadOnlyList<int> GetEmptyIndices()
    {
        return System.Array.Empty<int>();
    }

    /// <summary>
    /// A lightweight list view whose items are just their positions. It tracks only the count of
    /// the wrapped list, so the count stays current if that list grows.
    /// </summary>
    private struct IndexRange<TItem> : IReadOnlyList<int>, IReadOnlyCollection<int>, IEnumerable<int>, IEnumerable
    {
        private readonly IReadOnlyList<TItem> items;

        public IndexRange(IReadOnlyList<TItem> items)
        {
            this.items = items;
        }

        public int this[int index]
        {
            get
            {
                // Returns the index itself without a bounds check, so out-of-range indices do not
                // throw.
                return index;
            }
        }

        public int Count
        {
            get
            {
                return items.Count;
            }
        }

        public IEnumerator<int> GetEnumerator()
        {
            return EnumerableIterators.Range(0, items.Count).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return EnumerableIterators.Range(0, items.Count).GetEnumerator();
        }
    }
}
