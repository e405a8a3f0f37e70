internal sealed class LabelledElement : SkyLightBackgroundWriter
{
    /// <summary>
    /// The buffer is cleared before the base reads the body.
    /// </summary>
    public override void ReadBody()
    {
        ClearBuffer();
        base.ReadBody();
    }

    internal override string ReadText()
    {
        return ReadString();
    }

    protected override void ReadTail()
    {
        // The owner handle is positioned before the base reads the tail.
        SeekToOwnerHandle();
        base.ReadTail();
    }
}
