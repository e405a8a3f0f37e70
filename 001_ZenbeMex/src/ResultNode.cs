/// <summary>
/// Record parser that, when OnCreated runs, stores the colour value from its parameters' bgwv.
/// Result returns that value, and until OnCreated runs it holds its default.
/// </summary>
internal sealed class ResultNode : RecordParser4
{
    public ResultNode()
    {
    }

    protected override void OnCreated()
    {
        this.SetResult(base.GetParameters().bgwv());
    }

    public ColorValue2 Result()
    {
        return this.result;
    }

    private void SetResult(ColorValue2 value)
    {
        this.result = value;
    }

    private ColorValue2 result;
}
