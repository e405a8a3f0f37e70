/// <summary>
/// Reads and writes only the entity header and has no body fields of its own.
/// </summary>
internal sealed class DelegatingObjectHandler : SeqendEntityWrapper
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
