using System.Collections.Generic;

/// <summary>
/// Represents the block point parameter list.
/// </summary>
[Tag]
internal sealed class BlockPointParameterList : ItemListBase
{
    /// <summary>
    /// private member for the items
    /// </summary>
    private List<ValueDescriptorBase> items;

    /// <summary>
    /// Initializes a new instance of the <see cref="BlockPointParameterList"/> class.
    /// </summary>
    public BlockPointParameterList()
    {
        // The style reference is fixed to the block point parameter type at construction.
        this.SetStyleRef(ObjectType.BLOCKPOINTPARAMETER);
        items = new List<ValueDescriptorBase>();
    }

    /// <summary>
    /// Gets the items
    /// </summary>
    public List<ValueDescriptorBase> GetItems()
    {
        // Returns the stored list itself, so changes by the caller affect this object.
        return items;
    }

    /// <summary>
    /// Sets the items
    /// </summary>
    public void SetItems(List<ValueDescriptorBase> value)
    {
        // Stores the reference without copying; after null is set, GetItems returns null.
        items = value;
    }

    /// <summary>
    /// Accepts the visitor.
    /// </summary>
    /// <param name="visitor">The visitor.</param>
    internal override void Accept(RecordVisitor visitor)
    {
        // Hands this concrete type to the visitor's matching overload.
        visitor.Visit(this);
    }
}
