/// <summary>
/// Holds a long option; reading from a ValueReader also sets IsSet, while the object overload only
/// unboxes a long.
/// </summary>
[ValueHolder]
internal sealed class Int64Value : OptionBase<long>
{
    public Int64Value(ValueContext context){Context=context;}
    public override void ReadFrom(ValueReader reader)
    {
        Value=reader.ReadInt64();
        IsSet=true;
    }
    public override void ReadFrom(object value)
    {Value=(long)value;}
    internal override object GetValueObject()
    {return(object)Value;}
}
