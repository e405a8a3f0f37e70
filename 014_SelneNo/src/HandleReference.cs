/// <summary>
/// Holds a long for a group code. Reading from a CadAttribute also sets IsSet, while setting from
/// an object only unboxes it, which needs exactly a boxed long.
/// </summary>
[Tag]
internal sealed class HandleReference : OptionValue<long>
{
    public HandleReference(CadGroupCode ods)
    {
        this.cdsd = ods;
    }
    public override void __ncee8068bdd05c7e8469804b3(CadAttribute reader)
    {
        this.Value = reader.__nb090904451cb615b690ccefd();
        this.IsSet = true;
    }
    public override void __ncee8068bdd05c7e8469804b3(object input)
    {
        this.Value = (long)input;
    }
    internal override object __n916a23dc5a2b418a1bd8bcee()
    {
        return this.Value;
    }
}
