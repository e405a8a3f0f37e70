/// <summary>
/// Cell node holding one object payload, which both kcc accessors read and write. kcc(CellBase)
/// copies the source's aerh() into aeri() and takes its payload, then returns this. kcd returns a
/// new ValueNode3 that shares the same payload reference and aerh() value.
/// </summary>
internal sealed class ValueNode3 : CellBase
{
    private object payload;

    public object Payload()
    {
        return this.payload;
    }

    public void SetPayload(object value)
    {
        this.payload = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override object kcc()
    {
        return this.Payload();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override void kcc(object value)
    {
        this.SetPayload(value);
    }

    public override CellBase kcc(CellBase source)
    {
        this.aeri(source.aerh());
        this.SetPayload(source.kcc());
        return this;
    }

    public override CellBase kcd()
    {
        ValueNode3 copy = new ValueNode3();
        copy.SetPayload(this.payload);
        copy.aeri(this.aerh());
        return copy;
    }
}
