/// <summary>
/// Holds a double for a group code. It is set from a CadAttribute's double or by unboxing an object
/// that must hold exactly a double.
/// </summary>
[Tag]
internal sealed class DoubleProperty : OptionValue<double>
{
    public DoubleProperty(CadGroupCode ods)
    {
        this.cdsd = ods;
    }
    public override void __ncee8068bdd05c7e8469804b3(CadAttribute reader)
    {
        this.Value = reader.GetDoubleValue();
    }
    public override void __ncee8068bdd05c7e8469804b3(object input)
    {
        this.Value = (double)input;
    }
    internal override object __n916a23dc5a2b418a1bd8bcee()
    {
        return this.Value;
    }
}
