/*
 * A marker shape styled as the BLOCKALIGNMENTPARAMETER type that holds a settable list of value
 * descriptors and routes visitors to their VisitRecord90 handler.
 */
using System.Collections.Generic;

[Tag]
internal sealed class BlockAlignmentObject : MarkerShapeBase
{
    private List<ValueDescriptorBase> _entries;

    public BlockAlignmentObject()
    {
        SetStyleRef(ObjectType.BLOCKALIGNMENTPARAMETER);
        _entries = new List<ValueDescriptorBase>();
    }

    public List<ValueDescriptorBase> GetEntries()
    {
        return _entries;
    }

    public void SetEntries(List<ValueDescriptorBase> entries)
    {
        // Keeps the caller's list reference itself, so later edits to that list show through
        // GetEntries, and a null argument is stored as is.
        _entries = entries;
    }

    internal override void AcceptVisitor(RecordVisitor visitor)
    {
        visitor.VisitRecord90(this);
    }
}
