/*
 * Represents a skylight background object holding a list of value entries. The constructor tags it
 * with its object type, and Accept dispatches it to visitors through VisitRecord103.
 */
using System.Collections.Generic;

[Tag]
internal sealed class SkylightBackground : EntityWithChildren
{
    private List<ValueDescriptorBase> entries;

    public SkylightBackground()
    {
        SetStyleRef(ObjectType.SKYLIGHT_BACKGROUND);
        entries = new List<ValueDescriptorBase>();
    }

    public List<ValueDescriptorBase> GetEntries()
    {
        return entries;
    }

    public void SetEntries(List<ValueDescriptorBase> value)
    {
        entries = value;
    }

    internal override void Accept(RecordVisitor visitor)
    {
        visitor.VisitRecord103(this);
    }
}
