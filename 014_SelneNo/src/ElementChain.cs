/*
 * Holds a root region and an array of region pairs, and exposes the root's count and bounds. The
 * nested helper has two operations on a pair. One is a test that is true when either side of the
 * pair is null. The other is a fold step that merges the pair's first region into a running
 * aggregate and ignores the second.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;

internal sealed class ElementChain
{
    private PixelRegion root;
    private Pair2<PixelRegion, PixelRegion>[] links;

    internal PixelRegion GetRoot()
    {
        ElementChain z = this;
        return z.root;
    }

    internal void SetRoot(PixelRegion path)
    {
        this.root = path;
    }

    private Pair2<PixelRegion, PixelRegion>[] GetLinks()
    {
        ElementChain z = this;
        return z.links;
    }

    private void SetLinks(Pair2<PixelRegion, PixelRegion>[] curves)
    {
        this.links = curves;
    }

    /// <summary>
    /// The value comes from the root region's Count() rather than from a stored id, so it changes
    /// whenever SetRoot replaces the root.
    /// </summary>
    internal int GetRootId()
    {
        return GetRoot().Count();
    }

    internal Rectangle GetRootBounds()
    {
        return GetRoot().Bounds();
    }

    [Serializable]
    private sealed class ChainPredicates
    {
        public static readonly ChainPredicates Instance = new ChainPredicates();

        public static ItemPredicate<Pair2<PixelRegion, PixelRegion>, bool> IsTerminal;
        internal bool IsOpenEnded(Pair2<PixelRegion, PixelRegion> z)
        {
            return z.Second() == null || z.First() == null;
        }

        public static CombineFunc<PixelRegion, Pair2<PixelRegion, PixelRegion>, PixelRegion> Combiner;
        internal PixelRegion Accumulate(PixelRegion aggregate, Pair2<PixelRegion, PixelRegion> xAdj)
        {
            return aggregate.Merge(xAdj.First());
        }
    }
}
