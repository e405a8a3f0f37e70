using System;

/// <summary>
/// Wraps a sequence of encodable items.
/// </summary>
internal sealed class SelectorListWrapper : AsnEncodable
{
    private readonly EncodableSequence m_sequence;

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="sequence">The wrapped sequence.</param>
    private SelectorListWrapper(EncodableSequence sequence)
    {
        this.m_sequence = sequence;
    }

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="item">The single item of the sequence.</param>
    public SelectorListWrapper(NodeListWrapper item)
    {
        // A single item is wrapped in a one-element DER sequence.
        this.m_sequence = new DerSequence((AsnEncodable)item);
    }

    #region FromObject
    /// <summary>
    /// Creates the wrapper from a wrapper or a sequence.
    /// </summary>
    /// <param name="obj">The source object.</param>
    /// <returns>The wrapper.</returns>
    public static SelectorListWrapper FromObject(object obj)
    {
        // An existing wrapper is returned as is; a sequence is wrapped directly.
        if (obj is SelectorListWrapper)
        {
            return (SelectorListWrapper)obj;
        }

        if (obj is EncodableSequence)
        {
            return new SelectorListWrapper((EncodableSequence)obj);
        }

        // Any other type throws ArgumentException naming that type.
        throw new ArgumentException("unknown object in factory: " + obj.GetType().Name, "obj");
    }
    #endregion

    #region Get
    /// <summary>
    /// Gets the items of the sequence.
    /// </summary>
    /// <returns>The items.</returns>
    public NodeListWrapper[] GetItems()
    {
        // Each call builds a new array, converting every element with NodeListWrapper.From.
        NodeListWrapper[] items = new NodeListWrapper[this.m_sequence.GetCount()];
        for (int i = 0; i < this.m_sequence.GetCount(); i++)
            items[i] = NodeListWrapper.From(this.m_sequence[i]);
        return items;
    }

    /// <summary>
    /// Gets the wrapped sequence.
    /// </summary>
    /// <returns>The sequence.</returns>
    public override PdfObject GetContent()
    {
        return this.m_sequence;
    }
    #endregion

}
