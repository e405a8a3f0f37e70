using System;

internal sealed class SequenceExpander : TokenNavigator
{
    /// <summary>
    /// The optional index.
    /// </summary>
    private Nullable<int> optionalIndex;

    /// <summary>
    /// Initializes a new instance of the <see cref="SequenceExpander" /> class.
    /// </summary>
    public SequenceExpander()
    {
    }

    /// <summary>
    /// Gets the optional index.
    /// </summary>
    /// <returns>Returns the index value or <c>null</c>.</returns>
    public Nullable<int> GetOptionalIndex()
    {
        return this.optionalIndex;
    }

    /// <summary>
    /// Sets the optional index.
    /// </summary>
    /// <param name="value">The index value.</param>
    public void SetOptionalIndex(Nullable<int> value)
    {
        this.optionalIndex = value;
    }
}
