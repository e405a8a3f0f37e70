/// <summary>
/// Holds a private format version, a public Scale factor and a public Document layer collection.
/// </summary>
internal sealed class AiDocumentInfo : CodecFactoryBase
{
	private Aspose.PSD.FileFormats.Ai.AiFormatVersion formatVersion;
	public float Scale;
	public LayerCollection Document;
}
