/// <summary>
/// Tree node of kind 18 that pairs a reflected field with its value and an optional child node.
/// ApplyNode copies size, value and field from another node of the same kind. GetValue returns a
/// new node that shares the same value, field and child references.
/// </summary>
internal sealed class FieldValueNode : SizedItem
{
    private object fieldValue;

    private global::System.Reflection.FieldInfo field;

    private SizedItem child;

    public FieldValueNode(global::System.Reflection.FieldInfo field, object value)
        : this()
    {
        SetField(field);
        SetValue(value);
    }

    public FieldValueNode(global::System.Reflection.FieldInfo field, object value, SizedItem child)
        : this(field, value)
    {
        SetChild(child);
    }

    private FieldValueNode()
        : base(18)
    {
    }

    public object GetValue4()
    {
        return fieldValue;
    }

    private void SetValue(object value)
    {
        fieldValue = value;
    }

    public global::System.Reflection.FieldInfo GetField()
    {
        return field;
    }

    private void SetField(global::System.Reflection.FieldInfo value)
    {
        field = value;
    }

    public SizedItem GetChild()
    {
        return child;
    }

    private void SetChild(SizedItem value)
    {
        child = value;
    }

    public override ValueNode2 ApplyNode(ValueNode2 node)
    {
        // Size is copied before the kind check, so it is applied even when the node is then
        // rejected.
        SetSize(node.GetSize());
        if (node.GetKind() == 18)
        {
            // The child is not copied here; only the three-argument constructor sets it.
            FieldValueNode source = (FieldValueNode)node;
            SetValue(source.GetValue4());
            SetField(source.GetField());
        }
        else
        {
            // Any node kind other than 18 is rejected.
            throw new global::System.ArgumentOutOfRangeException();
        }
        return this;
    }

    public override ValueNode2 GetValue()
    {
        FieldValueNode copy = new FieldValueNode();
        copy.SetValue(GetValue4());
        copy.SetField(GetField());
        copy.SetChild(GetChild());
        copy.SetSize(GetSize());
        return copy;
    }
}
