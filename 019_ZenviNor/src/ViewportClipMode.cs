/// <summary>
/// Stores one integer mode as an Int16 record. Initialize writes it into a store that it tags
/// Int16, and TryProcess reads index 0 back only when the owner store exists and carries that tag.
/// WriteTypeCode writes the low byte of the mode, or nothing and false when the mode is -1.
/// </summary>
internal sealed class ViewportClipMode : RecordBuilder
{
    private int mode;

    public ViewportClipMode(int mode)
    {
        this.mode = mode;
    }

    public override DataKind2 CreateStream()
    {
        return DataKind2.Int16;
    }

    public override bool TryProcess(DataAccessor streamExt)
    {
        TrackedValueStore store = streamExt.GetOwner();
        if (store == null || store.bidb != DataKind2.Int16)
        {
            return false;
        }
        this.mode = store.GetIndex(0);
        return true;
    }

    public override void Initialize(TrackedValueStore entry)
    {
        entry.bidb = DataKind2.Int16;
        entry.SetInteger(mode);
    }

    public bool WriteTypeCode(BitWriter9 writer)
    {
        if (mode != -1)
        {
            short num = (short)mode;
            writer.Write((byte)num);
            return true;
        }
        return false;
    }
}
