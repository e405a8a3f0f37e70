/// <summary>
/// Holds a double option set from a ValueReader or by unboxing an object, which must be a boxed
/// double.
/// </summary>
[ValueHolder]
internal sealed class DoubleValue : OptionBase<double>
{
    public DoubleValue(ValueContext context){Context=context;}
    public override void ReadFrom(ValueReader reader)
    {Value=reader.ReadDouble();}
    public override void ReadFrom(object value)
    {Value=(double)value;}
    internal override object GetValueObject()
    {return(object)Value;}
}
