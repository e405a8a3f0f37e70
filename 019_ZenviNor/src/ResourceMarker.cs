/// <summary>
/// Clears the buffer before reading the body, reads text through ReadString, and seeks to the owner
/// handle before the tail.
/// </summary>
internal sealed class ResourceMarker: ArcLengthDimensionHandler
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
