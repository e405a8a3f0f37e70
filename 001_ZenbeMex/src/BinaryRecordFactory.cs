/// <summary>
/// An element list whose ReadRecord builds one BinaryRecord3 from the given BinaryReader on each
/// call, with 26 passed to its base.
/// </summary>
internal sealed class BinaryRecordFactory : ElementList<BinaryRecord3> {
    internal BinaryRecordFactory() : base(26) {
    }
    protected override ISerializable2 ReadRecord(System.IO.BinaryReader reader) {
        return new BinaryRecord3(reader);
    }
}
