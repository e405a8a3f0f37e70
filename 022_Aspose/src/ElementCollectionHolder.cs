using System.Collections.Generic;

internal sealed class ElementCollectionHolder
{
    /// <summary>
    /// the items
    /// </summary>
    private IList<SchemaDefinition> items;

    /// <summary>
    /// Initializes a new instance of the <see cref="ElementCollectionHolder"/> class.
    /// </summary>
    public ElementCollectionHolder()
    {
        this.SetItems(new List<SchemaDefinition>());
    }

    /// <summary>
    /// Gets the items.
    /// </summary>
    public IList<SchemaDefinition> GetItems()
    {
        return this.items;
    }

    /// <summary>
    /// Sets the items.
    /// </summary>
    /// <param name="value">The value.</param>
    protected void SetItems(IList<SchemaDefinition> value)
    {
        this.items = value;
    }

    private sealed class LabelHolder
    {
        public string Label;

        public LabelHolder()
        {
        }
    }
}
