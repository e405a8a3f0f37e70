/// <summary>
/// Overrides WriteContents to build a FillSettings with true, give it dnds(), then pass it to bbfv.
/// </summary>
internal sealed class DocumentPropertyWriter : TaskBase
{
    public DocumentPropertyWriter()
    { }

    protected override void WriteContents()
    {
        FillSettings settings = new FillSettings(true);
        settings.dbhg(dnds());
        bbfv(settings);
    }
}
