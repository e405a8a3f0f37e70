/// <summary>
/// Holds either a direct element or an index. The element constructor stores index -1 and the index
/// constructor stores a null reference, so exactly one of the two is meaningful.
/// </summary>
internal sealed class NodeReference
{
    protected readonly Candidate2 reference;
    protected readonly int index;
    protected readonly bool isRelative;

    /// <summary>
    /// Creates a reference to the given element.
    /// </summary>
    /// <param name="element">The element.</param>
    public NodeReference(Candidate2 element)
    {
        reference = element;
        // An index of -1 marks the reference as element-based.
        index = -1;
        isRelative = false;
    }

    /// <summary>
    /// Creates a reference by element index.
    /// </summary>
    /// <param name="elementIndex">The element index.</param>
    /// <param name="isRelative">The relative flag.</param>
    public NodeReference(int elementIndex, bool isRelative)
    {
        reference = null;
        index = elementIndex;
        this.isRelative = isRelative;
    }

    /// <summary>
    /// Gets the referenced element.
    /// </summary>
    /// <returns>The element.</returns>
    public Candidate2 GetReference()
    {
        return reference;
    }

    /// <summary>
    /// Gets the element index.
    /// </summary>
    /// <returns>The index.</returns>
    public int GetIndex()
    {
        return index;
    }

    /// <summary>
    /// Gets the relative flag.
    /// </summary>
    /// <returns>The flag.</returns>
    public bool IsRelative()
    {
        return isRelative;
    }
}
