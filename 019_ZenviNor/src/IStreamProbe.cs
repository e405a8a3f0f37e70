/// <summary>
/// Tests a StreamContainer entry at an index and opens it as a ChunkDescriptor.
/// </summary>
[StringValue]
interface IStreamProbe
{
    bool Probe(ZenviNor.StreamContainer container, int index);

    ChunkDescriptor Open(ZenviNor.StreamContainer container, int index);
}
