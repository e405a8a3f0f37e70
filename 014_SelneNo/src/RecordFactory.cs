/// <summary>
/// A record of kind Anta whose data is read as a segment of the shared reader, starting at the
/// given offset and spanning GetLength(). Only opted-in members are serialized to JSON.
/// </summary>
[Newtonsoft.Json.JsonObjectAttribute(Newtonsoft.Json.MemberSerialization.OptIn)]
internal sealed class RecordFactory : AnnotatedRecord {
    [System.Runtime.CompilerServices.SpecialName]
    public override BlockKind2 GetFormKind() { return BlockKind2.Anta; }
    protected override SerializableBinaryReader OpenStream(long offset) { return GetReader().ReadSegmentAt(offset, GetLength()); }
}
