/// <summary>
/// Record whose body is a single byte, 1 or 0 from a bool. The constructor sets its level to 1040,
/// and GetFlags reports 5.
/// </summary>
[StringValue]
internal sealed class FlagRecord5 : BinaryRecord
{
    private bool isEnabled;

    public FlagRecord5()
    {
        this.Level = 1040;
    }

    /// <summary>
    /// Matches WriteBody, which writes exactly one byte.
    /// </summary>
    public override int GetBodyLength()
    {
        return 1;
    }

    public override int GetFlags()
    {
        return 5;
    }

    public bool GetIsEnabled()
    {
        return this.isEnabled;
    }

    public void SetIsEnabled(bool value)
    {
        this.isEnabled = value;
    }

    protected override void WriteBody(ZenviNor.StreamContainer stream)
    {
        stream.WriteByte(GetIsEnabled() ? (byte)1 : (byte)0);
    }
}
