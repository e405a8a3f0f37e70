/// <summary>
/// Reads and writes just the entity header; it has no other fields.
/// </summary>
internal sealed class ActionHandler : BlockNameObject
{
    public override void ReadBody()
    {
        ReadEntityHeader();
    }
    public override void Process(BitWriter5 writer)
    {
        WriteEntityHeader(writer);
    }
}
