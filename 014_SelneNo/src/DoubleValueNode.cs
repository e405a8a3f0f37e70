/// <summary>
/// Holds a double option bound to the container given at construction. It is set from a
/// PropertyValueSource or from an object that must be a boxed double, and it is returned boxed.
/// </summary>
[kxv]
internal sealed class DoubleValueNode : OptionBase<double>
{
    public DoubleValueNode(OptionContainer container)
    {
        this.cewm = container;
        return;
    }

    public override void SetValue(PropertyValueSource source)
    {
        this.Value = source.__n9ffd18f4f40c3953a8ea036e();
        return;
    }

    public override void SetValue(object value)
    {
        this.Value = (double)value;
        return;
    }

    internal override object GetValueObject()
    {
        object result = this.Value;
        return result;
    }
}
