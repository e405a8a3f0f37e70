/// <summary>
/// Value node that passes 7 to its base and holds any object. ApplyNode copies key and value from
/// another node and returns this. CloneNode makes a new node with the same key and the same value
/// reference.
/// </summary>
internal sealed class ValueNode : ValueNode2
{
    public ValueNode() : base(7)
    {
    }

    public object StoredValue { get; set; }

    public override object GetValue()
    {
        return this.StoredValue;
    }

    public override void ApplyValue(object value)
    {
        this.StoredValue = value;
    }

    public override ValueNode2 ApplyNode(ValueNode2 node)
    {
        this.SetKey(node.GetKey());
        this.StoredValue = node.GetValue();
        return this;
    }

    public override ValueNode2 CloneNode()
    {
        ValueNode copy = new ValueNode();
        copy.StoredValue = this.StoredValue;
        copy.SetKey(this.GetKey());
        return copy;
    }
}
