/// <summary>
/// Record whose body is one 16-bit integer, read by ReadBody and exposed through Code as a FitMode
/// value.
/// </summary>
internal sealed class FitModeRecord : RecordBase3
{
    private FitMode code;

    public FitModeRecord()
    {
    }

    protected override void ReadBody()
    {
        this.SetCode((FitMode)this.GetReader().ReadInt16());
    }

    public FitMode Code()
    {
        return this.code;
    }

    private void SetCode(FitMode value)
    {
        this.code = value;
    }
}
