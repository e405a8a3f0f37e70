/// <summary>
/// GetDataHandle computes a length with huz.bvjb on the element, passes element.aecy() and that
/// length to huz.bvjb, and wraps the result in a BinaryValue.
/// </summary>
internal sealed class FieldDataHandle : DocumentHandleBase
{
    private IFieldElement element;

    public FieldDataHandle(IFieldElement element)
    {
        this.element = element;
    }

    public IFieldElement Source()
    {
        return this.element;
    }

    public override Asn1Object GetDataHandle()
    {
        int length = huz.bvjb(this.element);
        return (Asn1Object)new BinaryValue(huz.bvjb(this.element.aecy(), length));
    }
}
