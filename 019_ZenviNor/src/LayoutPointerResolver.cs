/// <summary>
/// Block record whose header extra is a count discarded on read and a zero written through the
/// reader; once entities are linked it fills TableObject.HardPointerToLayout if that is still
/// unset.
/// </summary>
internal sealed class LayoutPointerResolver: BlockRecord3
{
    protected override void ReadHeaderExtras()
    {
        _ = this.ReadCount();
    }

    protected override void WriteHeaderExtras()
    {
        this.reader.__nc4400a5a91cc52a891dc203c(0L);
    }

    protected override void OnEntitiesLinked(EntityCollection entities)
    {
        if (TableObject.HardPointerToLayout == null)
        {
            LayoutRecord layoutRecord;
            long ownHandle = GetHandle2();
            layoutRecord = null;
            // Scans handles above this record's own handle and takes the first LayoutRecord,
            // stopping at the next BlockRecord3; if none is found, the pointer gets a fixed lookup
            // string instead.
            foreach (int handle in entities.GetHandles())
            {
                if (handle <= ownHandle)
                {
                    continue;
                }
                DwgObjectReader entity = entities.FindByHandle(handle);
                if (entity is LayoutRecord)
                {
                    layoutRecord = (LayoutRecord)entity;
                    break;
                }
                if (entity is BlockRecord3)
                {
                    break;
                }
            }
            TableObject.HardPointerToLayout = ((layoutRecord != null) ? layoutRecord.GetLayout().ObjectHandle : ResourceStrings2.GetString(-923332216));
        }
    }
}
