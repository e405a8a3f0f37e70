/*
 * Holds the association-network record with two lists of value descriptors and hands itself to a
 * visitor through a record-specific overload.
 */
using System.Collections.Generic;

[Tag]
internal sealed class AssociationNetwork : EntityWithChildren
{
    private List<ValueDescriptorBase> dependencies;
    private List<ValueDescriptorBase> pathDependencies;
    public AssociationNetwork() : base()
    { 
        SetStyleRef(ObjectType.ACDBASSOCNETWORK);
        // Both lists start empty, not null. A setter stores the caller's list reference itself.
        pathDependencies = new List<ValueDescriptorBase>();
        dependencies = new List<ValueDescriptorBase>();
    }

    /// <summary>
    /// "Primary" is backed by pathDependencies and "secondary" by dependencies.
    /// </summary>
    public List<ValueDescriptorBase> GetPrimaryItems()
    {
        return pathDependencies;
    }
    public void SetPrimaryItems(List<ValueDescriptorBase> value)
    {
        this.pathDependencies = value;
    }
    public List<ValueDescriptorBase> GetSecondaryItems()
    {
        return dependencies;
    }
    public void SetSecondaryItems(List<ValueDescriptorBase> value)
    {
        this.dependencies = value;
    }

    internal override void Accept(RecordVisitor visitor)
    {
        visitor.VisitRecord106(this);
    }
}
