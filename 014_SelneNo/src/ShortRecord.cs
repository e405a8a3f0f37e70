/// <summary>
/// Binary record whose body is the header fields followed by one big-endian Int16.
/// </summary>
[Configuration(FormatKind.Binary)]
internal sealed class ShortRecord : ObjectHeader {
    [Serialized]
    private short shortValue;

    [DefaultConstructor]
    public ShortRecord() : base(20) {
    }

    public short GetShortValue() {
        return shortValue;
    }

    public void SetShortValue(short value) {
        shortValue = value;
    }

    internal override void WriteBody(SelneNo.StreamContainer stream) {
        // Header fields come first; the value follows as two bytes, so 1 writes 00 01.
        WriteFields(stream);
        stream.Write(BigEndianConverter.GetBytesBigEndianInt16(shortValue));
    }
}
