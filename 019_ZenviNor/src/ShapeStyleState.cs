#pragma warning disable 1591

/// <summary>
/// Holds the state of a shape style.
/// </summary>
internal class ShapeStyleState
{
    /// <summary>
    /// The index
    /// </summary>
    private int index;

    /// <summary>
    /// The owner
    /// </summary>
    private ArrayElementType owner;

    /// <summary>
    /// The locked flag
    /// </summary>
    private bool isLocked;

    /// <summary>
    /// The depth
    /// </summary>
    private int depth;

    /// <summary>
    /// The order
    /// </summary>
    private int order;

    /// <summary>
    /// The shape
    /// </summary>
    private VertexAttribute2 shape;

    /// <summary>
    /// The flags
    /// </summary>
    private ushort flags;

    /// <summary>
    /// Gets the index.
    /// </summary>
    /// <returns>The index.</returns>
    public int Index()
    {
        return this.index;
    }

    /// <summary>
    /// Sets the index.
    /// </summary>
    /// <param name="newValue">The new value.</param>
    public void SetIndex(int newValue)
    {
        this.index = newValue;
    }

    /// <summary>
    /// Gets the owner.
    /// </summary>
    /// <returns>The owner.</returns>
    public ArrayElementType Owner()
    {
        return this.owner;
    }

    /// <summary>
    /// Sets the owner.
    /// </summary>
    /// <param name="newValue">The new value.</param>
    public void SetOwner(ArrayElementType newValue)
    {
        this.owner = newValue;
    }

    /// <summary>
    /// Gets the locked flag.
    /// </summary>
    /// <returns>The locked flag.</returns>
    public bool IsLocked()
    {
        return this.isLocked;
    }

    /// <summary>
    /// Sets the locked flag.
    /// </summary>
    /// <param name="newValue">The new value.</param>
    public void SetIsLocked(bool newValue)
    {
        this.isLocked = newValue;
    }

    /// <summary>
    /// Gets the depth.
    /// </summary>
    /// <returns>The depth.</returns>
    public int Depth()
    {
        return this.depth;
    }

    /// <summary>
    /// Sets the depth.
    /// </summary>
    /// <param name="newValue">The new value.</param>
    public void SetDepth(int newValue)
    {
        this.depth = newValue;
    }

    /// <summary>
    /// Gets the order.
    /// </summary>
    /// <returns>The order.</returns>
    public int Order()
    {
        return this.order;
    }

    /// <summary>
    /// Sets the order.
    /// </summary>
    /// <param name="newValue">The new value.</param>
    public void SetOrder(int newValue)
    {
        this.order = newValue;
    }

    /// <summary>
    /// Gets the shape.
    /// </summary>
    /// <returns>The shape.</returns>
    public VertexAttribute2 Shape()
    {
        return this.shape;
    }

    /// <summary>
    /// Sets the shape.
    /// </summary>
    /// <param name="newValue">The new value.</param>
    public void SetShape(VertexAttribute2 newValue)
    {
        this.shape = newValue;
    }

    /// <summary>
    /// Gets the flags.
    /// </summary>
    /// <returns>The flags.</returns>
    public ushort Flags()
    {
        return this.flags;
    }

    /// <summary>
    /// Sets the flags.
    /// </summary>
    /// <param name="newValue">The new value.</param>
    public void SetFlags(ushort newValue)
    {
        this.flags = newValue;
    }

    /// <summary>
    /// Returns a <see cref="System.String"/> that represents this instance.
    /// </summary>
    /// <returns>
    /// A <see cref="System.String"/> that represents this instance.
    /// </returns>
    public override string ToString()
    {
        // Only shape, owner, index and flags appear in the text; lock, depth and order are left
        // out.
        string displayText = ResourceStrings2.GetString(-923580754);
        return string.Format(displayText, this.Shape(), this.Owner(), this.Index(), this.Flags());
    }

    /// <summary>
    /// Copies all values from another state.
    /// </summary>
    /// <param name="other">The source state.</param>
    public virtual void CopyFrom(ShapeStyleState other)
    {
        // Copies every field, references included, so shape and owner are shared afterwards; a
        // null argument throws.
        this.SetIndex(other.Index());
        this.SetOwner(other.Owner());
        this.SetIsLocked(other.IsLocked());
        this.SetDepth(other.Depth());
        this.SetOrder(other.Order());
        this.SetShape(other.Shape());
        this.SetFlags(other.Flags());
    }
}
