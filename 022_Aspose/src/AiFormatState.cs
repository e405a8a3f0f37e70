/// <summary>
/// Adds a single AiFormatVersion field to CodecFactoryBase and declares only an empty constructor.
/// </summary>
internal sealed class AiFormatState : CodecFactoryBase
{
    Aspose.PSD.FileFormats.Ai.AiFormatVersion version;
    public AiFormatState()
    {
    }
}
