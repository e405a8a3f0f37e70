internal sealed class AiFormatInfo : CodecFactoryBase
{
    /// <summary>
    /// Instance of <c>AiFormatVersion</c> enum type
    /// </summary>
    private Aspose.PSD.FileFormats.Ai.AiFormatVersion formatVersion;

    /// <summary>
    /// Leaves formatVersion at the default value of its enum type.
    /// </summary>
    public AiFormatInfo()
    {
    }
}
