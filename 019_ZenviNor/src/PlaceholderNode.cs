/// <summary>
/// A record with marker byte 93 and no content: AsList returns null, GetName gives that byte in
/// hex, and WriteValue writes nothing.
/// </summary>
internal sealed class PlaceholderNode : RecordBase4 {
    public override System.Collections.Generic.IList<IBinaryRecord> AsList() {
        return null;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetName() {
        return RecordBase4.ToHexString(93);
    }

    public override void WriteMarker(ExtendedBinaryWriter writer) {
        writer.WriteByte(93);
    }

    protected internal override void WriteValue(ElementHolder2 holder) {
    }
}
