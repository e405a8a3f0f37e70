/*
 * Holds tab stops as parallel position, alignment and leader arrays plus an optional bar position,
 * and hashes and compares all four. Each setter calls ThrowIfHashed before assigning. Getters turn
 * a null array into an empty one, and GetCount counts positions alone.
 */
using ZenbeMex;

#pragma warning disable 1591

internal sealed class TabStopList : StructuralHashBase
{
    /// <summary>
    /// Shared zero-length defaults, so a new list allocates no arrays until they are set.
    /// </summary>
    private static readonly int[] EmptyPositions;
    private static readonly TabAlignment[] EmptyAlignments;
    private static readonly TabLeader[] EmptyLeaders;
    private int[] positions = EmptyPositions;
    private TabAlignment[] alignments = EmptyAlignments;
    private TabLeader[] leaders = EmptyLeaders;
    /// <summary>
    /// -1 means no bar; HasBarPosition is true for 0 and above.
    /// </summary>
    private int barPosition = -1;
    /// <summary>
    /// With e true the hash is computed here, over the empty defaults and -1, before any setter can
    /// run.
    /// </summary>
    public TabStopList(LayoutContext4 d, bool e) : base(d)
    {
        if (e)
        {
            this.ComputeHash();
        }
    }
    static TabStopList()
    {
        EmptyPositions = new int[0];
        EmptyAlignments = new TabAlignment[0];
        EmptyLeaders = new TabLeader[0];
    }
    /// <summary>
    /// The fields feed the hash in the order positions, alignments, leaders, bar; Equals compares
    /// the same four fields.
    /// </summary>
    protected override void AppendHashFields()
    {
        this.AddIntArrayHash(positions);
        this.AddTabAlignmentsHash(alignments);
        this.AddTabLeadersHash(leaders);
        this.AddIntHash(barPosition);
    }
    internal TabAlignment[] GetAlignments()
    {
        if (alignments == null)
        {
            alignments = new TabAlignment[0];
        }
        return alignments;
    }
    internal void SetAlignments(TabAlignment[] d)
    {
        ThrowIfHashed();
        alignments = d;
    }
    internal TabLeader[] GetLeaders()
    {
        if (leaders == null)
        {
            leaders = new TabLeader[0];
        }
        return leaders;
    }
    internal void SetLeaders(TabLeader[] d)
    {
        ThrowIfHashed();
        leaders = d;
    }
    internal int GetCount()
    {
        return GetPositions().Length;
    }
    internal int[] GetPositions()
    {
        if (positions == null)
        {
            positions = new int[0];
        }
        return positions;
    }
    internal void SetPositions(int[] d)
    {
        ThrowIfHashed();
        positions = d;
    }
    internal int GetBarPosition()
    {
        return barPosition;
    }
    internal void SetBarPosition(int d)
    {
        ThrowIfHashed();
        barPosition = d;
    }
    internal bool HasBarPosition()
    {
        return barPosition >= 0;
    }
    public override bool Equals(object d)
    {
        if (d == (object)this)
        {
            return true;
        }
        if (!this.IsEqualTo(d))
        {
            return false;
        }
        // The cast throws InvalidCastException if IsEqualTo accepted an object of another type.
        TabStopList other = (TabStopList)d;
        return barPosition == other.barPosition && StructuralHashBase.IntArraysEqual(positions, other.positions) && StructuralHashBase.TabAlignmentsEqual(alignments, other.alignments) && StructuralHashBase.TabLeadersEqual(leaders, other.leaders);
    }
}
#pragma warning restore 1591
