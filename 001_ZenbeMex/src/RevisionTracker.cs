/// <summary>
/// Applies accept and reject steps to a layout's change list and records that something changed.
/// EndTracking flushes the list only when that record is set, then clears it.
/// </summary>
internal sealed class RevisionTracker
{
    private bool tracking;

    public RevisionTracker()
    {
    }

    internal void AcceptRevision(LayoutNode2 node)
    {
        FieldNode5 field = new FieldNode5();
        field.SetDocument(node.GetCurrentEntity().Document());
        field.SetJustification(node.GetCurrentEntity().GetJustification());
        field.SetPrimary(node.IsPrimary());
        // The border-end mark moves from the current entity to the new field, so only the field
        // carries it.
        if (node.GetCurrentEntity().IsBorderEnd())
        {
            node.GetCurrentEntity().SetBorderEnd(false);
            field.SetBorderEnd(true);
        }

        node.GetLayout().GetChanges().Insert(node.GetCurrentEntity(), field, node.IsPrimary());
        SetTracking(true);
    }

    internal void RejectRevision(LayoutNode2 node)
    {
        // Only a current entity that is a FieldNode5 is removed; anything else leaves both the
        // list and the flag as they were.
        FieldNode5 field = node.GetCurrentEntity() as FieldNode5;
        if (field != null)
        {
            // The node is suspended only around the change-list call.
            node.SetSuspended(true);
            node.GetLayout().GetChanges().Remove(field);
            node.SetSuspended(false);
            SetTracking(true);
        }
    }

    internal void EndTracking(LayoutNode2 node)
    {
        if (IsTracking())
        {
            node.SetSuspended(true);
            node.GetLayout().GetChanges().Flush();
            node.SetSuspended(false);
            SetTracking(false);
        }
    }

    private bool IsTracking()
    {
        return tracking;
    }

    private void SetTracking(bool value)
    {
        tracking = value;
    }
}
