/// <summary>
/// A record whose OnCreated hook reads one 32-bit integer from its parameters, casts it to Region3
/// and keeps it as the mode that GetMode returns.
/// </summary>
internal sealed class CompressionModeRecord : RecordParser4
{
    private Region3 mode;

    public CompressionModeRecord()
    {
    }

    protected override void OnCreated()
    {
        this.SetMode((Region3)this.GetParameters().ReadInt32());
    }

    public Region3 GetMode()
    {
        return this.mode;
    }

    private void SetMode(Region3 mode)
    {
        this.mode = mode;
    }
}
