/*
 * A record entity tagged with the history class style; it owns a list of value descriptors and
 * sends visitors to VisitRecord102.
 */
using System.Collections.Generic;

[TagAttribute]
internal sealed class HistoryObject : EntityWithChildren
{
    private List<ValueDescriptorBase> historyEntries;
    public HistoryObject()
    {
        SetStyleRef(ObjectType.ACSH_HISTORY_CLASS);
        historyEntries = new List<ValueDescriptorBase>();
    }
    public List<ValueDescriptorBase> GetHistoryEntries()
    {
        return historyEntries;
    }

    /// <summary>
    /// Stores the given list itself, so later changes the caller makes to that list show up here.
    /// </summary>
    public void SetHistoryEntries(List<ValueDescriptorBase> value)
    {
        historyEntries = value;
    }
    internal override void Accept(RecordVisitor visitor)
    {
        // Visitor accept method calls appropriate method depending on object type
        visitor.VisitRecord102(this);
    }
}
