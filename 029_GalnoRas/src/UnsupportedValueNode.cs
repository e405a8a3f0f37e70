using System;

internal abstract class UnsupportedValueNode : ValueNode
{
    public UnsupportedValueNode(int kind) : base(kind)
    {
    }

    public override object Value21
    {
        get { throw new InvalidOperationException(); }
    }

    public override void SetValue3(object value)
    {
        throw new InvalidOperationException();
    }
}
