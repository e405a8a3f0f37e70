using SelneNo.FileFormats.Cdr.Objects;

internal sealed class CdrProcessor : CdrObjectReader
{
    /// <summary>
    /// Consumes nothing from the reader, whatever the length.
    /// </summary>
    protected override void ReadObjectBody(ChunkStreamReader reader, CdrImageLoader loader, CdrObject container, int length)
    {
    }
}
