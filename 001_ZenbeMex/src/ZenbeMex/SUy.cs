namespace ZenbeMex;

/// <summary>
/// Represents a collection of <see cref="T:ZenbeMex.Drawing.Shape" /> objects.
/// </summary>
internal sealed class sUy : NodeCollection
{
    /// <summary>
    /// This constructor is used internally to create this collection and associate it with a new CompositeNode node.
    /// </summary>
    /// <param name="parent">The new parent for this child shapes collection.</param>
    internal sUy(CompositeNode parent)
        : base(parent, NodeType.Shape, true)
    {
    }

    /// <summary>
    /// Gets a shape at the specified index.
    /// </summary>
    /// <value>The <see cref="T:ZenbeMex.Drawing.Shape" /> at the specified index.</value>
    [global::System.Runtime.CompilerServices.IndexerName("d")]
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    public Drawing.Shape this[int index] => (Drawing.Shape)base[index];

    /// <summary>
    /// Returns the array of <see cref="T:ZenbeMex.Drawing.Shape" /> objects contained in this collection.
    /// </summary>
    public Drawing.Shape[] v()
    {
        return this.Y<Drawing.Shape>().ToArray();
    }
}
