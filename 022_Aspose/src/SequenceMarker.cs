/// <summary>
/// Declares only a public parameterless constructor alongside the ISerializer interface.
/// </summary>
internal sealed class SequenceMarker : ISerializer
{
    public SequenceMarker()
    {
    }
}
