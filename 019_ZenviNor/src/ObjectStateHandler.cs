/// <summary>
/// Clears the buffer before reading the body, reads text as plain strings, and seeks to the owner
/// handle before the tail.
/// </summary>
internal sealed class ObjectStateHandler : DwgReactorObject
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
