/// <summary>
/// Element that writes itself as one attribute: its base-class text paired with the stored second
/// string.
/// </summary>
internal sealed class NamedValueNode : NamedElementBase
{
    private readonly string oid;

    public NamedValueNode(string value, string oid)
        : base(value)
    {
        this.oid = oid;
    }

    public override void WriteTo(ElementWriter2 v)
    {
        v.WriteAttribute(this.GetText(), this.oid);
    }
}
