/// <summary>
/// ImageWriterBase subclass with only an empty constructor and no added behavior.
/// </summary>
internal sealed class ReservedLayerRecord : ImageWriterBase
{
    public ReservedLayerRecord()
    {
    }
}
