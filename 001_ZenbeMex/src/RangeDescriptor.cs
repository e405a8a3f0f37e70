/// <summary>
///     Holds a pair of values: FFL index and ASCII decimal code of bullet symbol
/// </summary>
sealed class RangeDescriptor
{
    /// <summary>
    /// start and end can change later through their setters. The three flags are fixed at
    /// construction.
    /// </summary>
    short start;
    short end;
    readonly bool isOpen;
    readonly bool isClosed;
    readonly bool isMarked;

    /// <summary>
    /// The four-argument form delegates to the full constructor with isMarked set to false.
    /// </summary>
    internal RangeDescriptor(
        short start,
        short end,
        bool isOpen,
        bool isClosed)
        : this(start, end, isOpen, isClosed, false)
    {
    }

    internal RangeDescriptor(
        short start,
        short end,
        bool isOpen,
        bool isClosed,
        bool isMarked)
    {
        // Stores the values through the same setters that callers use later. No order between
        // start and end is checked.
        Start(start);
        End(end);
        this.isOpen = isOpen;
        this.isClosed = isClosed;
        this.isMarked = isMarked;
    }

    public short Start()
    {
        return start;
    }

    public void Start(short value)
    {
        start = value;
    }

    public short End()
    {
        return end;
    }

    public void End(short value)
    {
        end = value;
    }

    public bool IsOpen()
    {
        return isOpen;
    }

    public bool IsClosed()
    {
        return isClosed;
    }

    public bool IsMarked()
    {
        return isMarked;
    }
}
