/// <summary>
/// ChunkData subclass that adds nothing beyond an empty parameterless constructor.
/// </summary>
[Marker("This class not in use. Remove this attribute when this class in use.")]
internal sealed class UnusedStub : ChunkData
{
    public UnusedStub()
    {
    }
}
