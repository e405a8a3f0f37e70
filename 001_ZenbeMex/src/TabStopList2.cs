/// <summary>
/// Stores the tab-stops inside a paragraph.
/// </summary>
internal sealed class TabStopList2 : StyleRef2
{
    /// <summary>
    /// With computeHash true the hash is taken at once, so later setter calls meet ThrowIfHashed
    /// against that state.
    /// </summary>
    public TabStopList2(MappingCaches caches, bool computeHash) : base(caches)
    {
        if (computeHash)
        {
            this.ComputeHash();
        }
    }

    /// <summary>
    /// Shared zero-length arrays let every new instance start non-null without allocating.
    /// </summary>
    static TabStopList2()
    {
        EmptyPositions = new int[0];
        EmptyAlignments = new ZenbeMex.TabAlignment[0];
        EmptyLeaders = new ZenbeMex.TabLeader[0];
    }

    /// <summary>
    /// Every field that a setter changes is hashed here, which is why each setter calls
    /// ThrowIfHashed first.
    /// </summary>
    protected override void HashCoreFields()
    {
        this.HashIntArray(positions);
        this.HashTabAlignments(alignments);
        this.HashTabLeaders(leaders);
        this.HashInt(index);
    }

    /// <summary>
    /// Returns an array containing all tab alignments for this paragraph.
    /// </summary>
    internal ZenbeMex.TabAlignment[] GetAlignments()
    {
        // Setters accept null; the getters turn it back into an empty array so callers never
        // receive null.
        if (alignments == null)
        {
            alignments = new ZenbeMex.TabAlignment[0];
        }

        return alignments;
    }

    /// <summary>
    /// Stores an array containing all tab alignments for this paragraph.
    /// </summary>
    internal void SetAlignments(ZenbeMex.TabAlignment[] value)
    {
        ThrowIfHashed();
        alignments = value;
    }

    /// <summary>
    /// Returns an array containing all tab leaders for this paragraph.
    /// </summary>
    internal ZenbeMex.TabLeader[] GetLeaders()
    {
        if (leaders == null)
        {
            leaders = new ZenbeMex.TabLeader[0];
        }

        return leaders;
    }

    /// <summary>
    /// Stores an array containing all tab leaders for this paragraph.
    /// </summary>
    internal void SetLeaders(ZenbeMex.TabLeader[] value)
    {
        ThrowIfHashed();
        leaders = value;
    }

    /// <summary>
    /// Returns the number of tab stops in this paragraph.
    /// </summary>
    internal int PositionCount()
    {
        return GetPositions().Length;
    }

    /// <summary>
    /// Returns an array containing all tab positions for this paragraph.
    /// </summary>
    internal int[] GetPositions()
    {
        if (positions == null)
        {
            positions = new int[0];
        }

        return positions;
    }

    /// <summary>
    /// Stores an array containing all tab positions for this paragraph.
    /// </summary>
    internal void SetPositions(int[] value)
    {
        ThrowIfHashed();
        positions = value;
    }

    internal int GetIndex()
    {
        return index;
    }

    internal void SetIndex(int value)
    {
        ThrowIfHashed();
        index = value;
    }

    /// <summary>
    /// Index -1 is the initial value and means no index; any value 0 or above counts.
    /// </summary>
    internal bool HasIndex()
    {
        return index >= 0;
    }

    public override bool Equals(object obj)
    {
        if (obj == (object)this)
        {
            return true;
        }

        if (!this.IsEqualTo(obj))
        {
            return false;
        }

        TabStopList2 tabStops;
        
        // The cast relies on IsEqualTo having rejected objects of other types.
        tabStops = (TabStopList2)obj;
        return index == tabStops.index && StyleRef2.IntArraysEqual(positions, tabStops.positions) && StyleRef2.TabAlignmentsEqual(alignments, tabStops.alignments) && StyleRef2.TabLeadersEqual(leaders, tabStops.leaders);
    }

    private int[] positions = EmptyPositions;

    private ZenbeMex.TabAlignment[] alignments = EmptyAlignments;

    private ZenbeMex.TabLeader[] leaders = EmptyLeaders;

    private int index = -1;

    private static readonly int[] EmptyPositions;

    private static readonly ZenbeMex.TabAlignment[] EmptyAlignments;

    private static readonly ZenbeMex.TabLeader[] EmptyLeaders;
}
