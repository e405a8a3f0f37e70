/// <summary>
/// Holds a bool option that is read from a ValueReader and returned boxed.
/// </summary>
[ValueHolder]
internal sealed class BoolValue:OptionBase<bool>
{
    public BoolValue(ValueContext context){Context=context;}
    public override void ReadFrom(ValueReader reader)
    {Value=reader.ReadBoolean();}
    internal override object GetValueObject()
    {return(object)Value;}
}
