/// <summary>
/// Applies a stored clip region to the buffer's current object and writes the record as the region
/// followed by marker byte 98. Accept casts the state to IRecordBuffer and takes its current
/// object: EntityCollection4 when the buffer is a MapEditor, otherwise ObjectGroupState. Both
/// branches do the same steps. With a region present, the buffer is made visible, the object is
/// attached, and pending body changes are flushed. A dirty object with no items then loses its
/// handler. Any other object is rendered, invalidated if it has items, and gets clipping enabled,
/// using Alternate when GetInt of the region is 1 and Winding otherwise. Whatever the case, the
/// object is detached and the body owner cleared. WriteValue keeps only elements whose payload is
/// PrintCommand.ClipRegion.
/// </summary>
internal sealed class ClipRegionRecord : RecordBase4
{
    private ElementHolder2 clipRegion;
    public override void Accept(IDocumentState a)
    {
        var buffer = (IRecordBuffer)a;
        EntityCollection4 b;
        if (buffer is MapEditor)
        {
            b = (EntityCollection4)buffer.GetCurrent();
            if (clipRegion is not null)
            {
                buffer.SetVisible(true);
                b.OnAttached();
                if (buffer.GetBody().HasPendingChanges()) buffer.GetBody().Flush();
                if (b.GetIsDirty() && b.GetItems().Count == 0)
                {
                    b.SetHandler(null);
                }
                else
                {
                    b.OnRender();
                    if (b.GetItems().Count > 0)
                    {
                        b.OnInvalidate();
                    }

                    var type = GetInt(clipRegion);
                    b.GetHandler().SetClipEnabled(true);
                    if (type == 1)
                        b.GetHandler().SetClipFlag(ClipFlag.Alternate);
                    else
                        b.GetHandler().SetClipFlag(ClipFlag.Winding);
                }
            }

            b.OnDetached();
            buffer.GetBody().SetOwner(null);
        }
        else
        {
            var groupState = (ObjectGroupState)buffer.GetCurrent();
            if (clipRegion is not null)
            {
                buffer.SetVisible(true);
                groupState.OnAttached();
                if (buffer.GetBody().HasPendingChanges()) buffer.GetBody().Flush();
                if (groupState.GetIsDirty() && groupState.GetItems().Count == 0)
                {
                    groupState.SetHandler(null);
                }
                else
                {
                    groupState.OnRender();
                    if (groupState.GetItems().Count > 0)
                    {
                        groupState.OnInvalidate();
                    }

                    var type = GetInt(clipRegion);
                    groupState.GetHandler().SetClipEnabled(true);
                    if (type == 1)
                        groupState.GetHandler().SetClipFlag(ClipFlag.Alternate);
                    else
                        groupState.GetHandler().SetClipFlag(ClipFlag.Winding);
                }
            }

            groupState.OnDetached();
            buffer.GetBody().SetOwner(null);
        }
    }
    public override string GetName()
    {
        return RecordBase4.ToHexString(98);
    }
    public override void WriteMarker(ExtendedBinaryWriter a)
    {
        RecordBase4.WriteObject(clipRegion, a);
        a.WriteByte(98);
    }
    protected internal override void WriteValue(ElementHolder2 a)
    {
        if (a.GetPayload() == PrintCommand.ClipRegion) clipRegion = a;
    }
    public ElementHolder2 GetClipRegion()
    {
        return clipRegion;
    }
    public void AssignClipRegion(ElementHolder2 a)
    {
        clipRegion = a;
    }
}
