/// <summary>
/// Base for types that report an TELRARA stream type from the Video formats.
/// </summary>
internal abstract class StreamTypeBase
{
    public abstract GalnoRas.Metadata.Formats.Video.TelraraStreamType GetStreamType();
}
