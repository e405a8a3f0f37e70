/*
 * Immutable holder of a level, start and end nodes, and two flags, exposed through getters. The
 * public constructors leave IsFirst false and default the nodes to null and IsExclusive to false.
 * Only the private constructor, used by Empty, sets IsFirst, with level 1.
 */
using ZenbeMex;

internal sealed class NodeRange
{
    private readonly int mMaxDimensionValue;
    private readonly Node mWidenBound;
    private readonly Node mSlipBound;
    private readonly bool mBootChannel;
    private readonly bool mWobbleChannel;

    private NodeRange() : this(1)
    {
        mBootChannel = true;
    }

    internal NodeRange(int maxDimensionValue) : this(maxDimensionValue, null, null) { }

    internal NodeRange(int maxDimensionValue, Node widenBound, Node slipBound) : this(maxDimensionValue, widenBound, slipBound, false)
    { }

    internal NodeRange(int maxDimensionValue, Node widenBound, Node slipBound, bool isSide)
    {
        mMaxDimensionValue = maxDimensionValue;
        mWidenBound = widenBound;
        mSlipBound = slipBound;
        mWobbleChannel = isSide;
    }

    internal static readonly NodeRange Empty = new NodeRange();

    internal int GetLevel() => mMaxDimensionValue;

    internal Node GetStartNode() => mWidenBound;

    internal Node GetEndNode() => mSlipBound;

    internal bool IsFirst() => mBootChannel;

    internal bool IsExclusive() => mWobbleChannel;
}
