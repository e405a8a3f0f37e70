/// <summary>
/// Holds a byte-array option read with ValueReader.ReadBytes; Data reads and writes Value, and
/// GetValueObject returns Data.
/// </summary>
[ValueHolder]
internal sealed class BytesValue : OptionBase<byte[]>
{
    public BytesValue(ValueContext context){Context=context;}
    public byte[] Data{get{return Value;}set{Value=value;}}
    public override void ReadFrom(ValueReader reader)
    {
        Data=reader.ReadBytes();
    }
    internal override object GetValueObject()
    {
        return Data;
    }
}
