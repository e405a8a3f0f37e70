/// <summary>
/// Holds a fixed capacity, a changeable position and an attached object.
/// </summary>
internal sealed class TaggedPosition
{
    /// <summary>
    /// Capacity is fixed at construction. SetPosition never compares the position with the
    /// capacity, and the tag stays null until SetTag is called.
    /// </summary>
    private readonly int capacity;
    private int position;
    private object tag;

    /// <summary>
    /// Initializes a new instance of the <see cref="TaggedPosition"/> class.
    /// </summary>
    /// <param name="allowedTableCells">The capacity.</param>
    /// <param name="nodeIndex">The position.</param>
    internal TaggedPosition(int allowedTableCells, int nodeIndex)
    {
        this.capacity = allowedTableCells;
        this.SetPosition(nodeIndex);
    }

    /// <summary>
    /// Gets the capacity.
    /// </summary>
    public int GetCapacity()
    {
        return capacity;
    }

    /// <summary>
    /// Gets the position.
    /// </summary>
    public int GetPosition()
    {
        return position;
    }

    /// <summary>
    /// Sets the position.
    /// </summary>
    internal void SetPosition(int value)
    {
        this.position = value;
    }

    /// <summary>
    /// Gets the attached object.
    /// </summary>
    public object GetTag()
    {
        return tag;
    }

    /// <summary>
    /// Sets the attached object.
    /// </summary>
    internal void SetTag(object value)
    {
        this.tag = value;
    }
}
