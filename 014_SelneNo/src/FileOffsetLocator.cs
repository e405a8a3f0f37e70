/*
 * Lazy text record of kind Txta whose reader comes from GetReader().ReadSegmentAt, using the
 * requested size and the record's own length.
 */
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
internal sealed class FileOffsetLocator
    : LazyTextRecord
{
    #region Life cycle

    public override BlockKind2 GetFormKind()
        => BlockKind2.Txta;

    protected override SerializableBinaryReader OpenReader(long size)
=> GetReader().ReadSegmentAt(size, GetLength());

    #endregion Life cycle
}
