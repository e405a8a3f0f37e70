[Tag]
internal sealed partial class HatchDefinitionBlock {
    /// <summary>
    /// Payload starts with an empty byte array rather than null, so its Data can be read before
    /// anything is assigned.
    /// </summary>
    public HatchDefinitionBlock() {
        Header2 = new IntProperty(CadGroupCode.Cad090);
        Payload = new BinaryAttribute(CadGroupCode.Cad310, AttributeFlag.Binary);
        Payload.Data = new byte[0];
    }
    public IntProperty GetHeader() {
        return Header2;
    }
    public void SetHeader(IntProperty value) {
        Header2 = value;
    }
    public BinaryAttribute GetPayload() {
        return Payload;
    }
    public void SetPayload(BinaryAttribute value) {
        Payload = value;
    }
    /// <summary>
    /// Double dispatch: hands this block to the visitor's VisitRecord02 overload.
    /// </summary>
    internal void Accept(RecordVisitor visitor, bool flag) {
        visitor.VisitRecord02(this);
    }
}
