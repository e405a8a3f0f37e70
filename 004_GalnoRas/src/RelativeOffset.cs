/// <summary>
/// A VersionedRecord with header Relative. ToString prints the offset in braces and then the
/// payload length, for example "{8} +4".
/// </summary>
internal sealed class RelativeOffset : VersionedRecord
{
    public override OverlapKind GetHeader() => OverlapKind.Relative;

    public override string ToString() => string.Format("{{{0}}} +{1}", this.Offset(), this.GetPayloadLength());
}
