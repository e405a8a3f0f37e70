/// <summary>
/// Buffer reader whose Initialize reads a transform matrix into a field that callers can get or
/// replace; the constructor sets its owner record type.
/// </summary>
[Label]
internal class CadDataElement : BinaryBufferReader
{
    private TransformMatrix data;

    public CadDataElement(byte[] buffer) : base(buffer)
    {
        this.SetOwner(BinaryRecordType.TransformMatrix);
    }

    public TransformMatrix GetData()
    {
        return this.data;
    }

    public void SetData(TransformMatrix value)
    {
        this.data = value;
    }

    public override void Initialize()
    {
        this.data = this.ReadMatrix();
    }
}
