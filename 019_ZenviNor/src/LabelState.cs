/// <summary>
/// Reads like its base, but clears the buffer before the body, reads text as a plain string and
/// seeks to the owner handle before the tail.
/// </summary>
internal sealed class LabelState : SolidBackgroundObject2
{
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
        SeekToOwnerHandle();
        base.ReadTail();
    }
}
