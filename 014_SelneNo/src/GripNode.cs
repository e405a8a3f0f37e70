/*
 * Record node with style reference BLOCKFLIPGRIP that holds a list of value descriptors and
 * dispatches to VisitRecord105.
 */
using System.Collections.Generic;

[Tag]
internal sealed class GripNode : BlockElementBase
{
    private List<ValueDescriptorBase> grips;

    public GripNode()
    {
        this.SetStyleRef(ObjectType.BLOCKFLIPGRIP);

        this.grips = new List<ValueDescriptorBase>();
    }

    /// <summary>
    /// Returns the live list, so a caller's changes affect the node.
    /// </summary>
    public List<ValueDescriptorBase> GetGrips()
    {
        return this.grips;
    }

    public void SetGrips(List<ValueDescriptorBase> value)
    {
        this.grips = value;
    }

    internal override void Accept(RecordVisitor visitor)
    {
        visitor.VisitRecord105(this);
    }
}
