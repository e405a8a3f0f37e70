/// <summary>
/// Clears the buffer before reading the body, reads text as a plain string, and seeks to the owner
/// handle before reading the tail.
/// </summary>
internal sealed class TextEntityWrapper : GroupReader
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
