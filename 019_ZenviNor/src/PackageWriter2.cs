using System.IO;

/// <summary>
/// Package writer
/// </summary>
internal sealed class PackageWriter2 : BlockEntity2
{
    private IItemList items;
    private INestedList nestedList;
    private IShapeList shapes;

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="propertyProvider">Stream store</param>
    internal PackageWriter2(IStreamStore propertyProvider)
    {
        this.items = new MtkCollection();
        this.nestedList = new TreeNode5();
        this.shapes = new EntryCollection2(propertyProvider);
    }

    /// <summary>
    /// Gets the items.
    /// </summary>
    /// <value>
    /// The item list.
    /// </value>
    public IItemList GetItems()
    {
        return this.items;
    }



    /// <summary>
    /// Gets the shapes.
    /// </summary>
    public IShapeList GetShapes()
    {
        return this.shapes;
    }

    /// <summary>
    /// Saves the data through a visitor to a stream
    /// </summary>
    /// <param name="tr">Visitor.</param>
    /// <param name="iss">Target stream</param>
    public void Save(IVisitor3 tr, Stream iss)
    {
        // A null visitor or stream silently saves nothing.
        if (tr == null)
            return;
        if (iss == null)
            return;
        // The visitor may refuse the package; then no child list is visited.
        if (!tr.Visit(this, iss))
            return;
        // Items, nested list and shapes are visited in that fixed order.
        this.items.AcceptVisitor((IVisitor2)tr);
        this.nestedList.Attach(tr);
        this.shapes.RebuildFrom(tr);
    }

    /// <summary>
    /// Saves the data to a container
    /// </summary>
    /// <param name="hp">Container.</param>
    public void Save(IElementContainer hp)
    {
        if (hp == null)
            return;
        hp.Add(this);
        // Each part is visited only when its guard allows: items when not empty, the nested list
        // when not recursive, and shapes when IsValid returns false.
        if (!this.items.IsEmpty())
            this.items.VisitEach((IEntityVisitor3)hp);
        if (!this.nestedList.IsRecursive())
            this.nestedList.Attach(hp);
        if (!this.shapes.IsValid())
            this.shapes.VisitAll(hp);
    }
}
