using System.Collections.Generic;

/// <summary>
/// Parameter to specify visibility of specific block instance (dynamic block reference).
/// </summary>
[Tag]
internal sealed class BlockVisibilityFilter : ItemListBase
{
    private List<ValueDescriptorBase> elements;

    /// <summary>
    /// Initializes a new instance of the <see cref="BlockVisibilityFilter" /> class
    /// </summary>
    public BlockVisibilityFilter()
    {
        // Tags the record with its object type before any visibility entries are added.
        this.SetStyleRef(ObjectType.BLOCKVISIBILITYPARAMETER);
        // Starts empty so GetBlockVisibilities is non-null until the setter replaces it.
        this.elements = new List<ValueDescriptorBase>();
    }

    public List<ValueDescriptorBase> GetBlockVisibilities()
    {
        return this.elements;
    }

    public void SetBlockVisibilities(List<ValueDescriptorBase> value)
    {
        // Keeps the caller's list reference, including null, without copying it.
        this.elements = value;
    }

    internal override void Accept(RecordVisitor dest)
    {
        dest.VisitRecord88(this);
    }
}
