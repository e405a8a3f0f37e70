internal sealed partial class FlaggedCollection : CollectionBase {
    private FormatterSettings settings;
    private LinkedNode linkedNode;
    private Anchor2 anchor;
    private BufferPool2 bufferPool;
    private System.Collections.Generic.IComparer<BorderSettings2> borderComparer;
    private bool isSorted;
    private ListNode2 firstNode;
    private ListNode2 lastNode;
    private ListOfLots primaryLots;
    private ListOfLots secondaryLots;
    private bool isLocked;
    private bool keepOrder;
    private bool unique;
    /// <summary>
    /// Passing zero flags leaves order keeping, uniqueness and read-only all off.
    /// </summary>
    public FlaggedCollection() : this(0) {
    }
    /// <summary>
    /// Bit 1 turns on keep order, bit 2 unique and bit 4 read-only, and other bits are ignored. For
    /// example, flags = 5 turns on keep order and read-only and leaves unique off.
    /// </summary>
    public FlaggedCollection(int flags) {
        Owner = null;
        linkedNode = null;
        Parent = null;
        anchor = null;
        bufferPool = new BufferPool2();
        borderComparer = new DescendingTimestampComparer();
        isSorted = false;
        isLocked = false;
        Index = new NodeIndex();
        primaryLots = new ListOfLots();
        secondaryLots = new ListOfLots();
        // These setters run last, after every field has been initialized.
        this.SetKeepOrder((1 & flags) != 0);
        this.SetUnique((2 & flags) != 0);
        this.SetReadOnly((4 & flags) != 0);
    }
}
