/// <summary>
/// Reads one object by saving the chunk's ChunkLength, calling BeginChunk with the indent value,
/// letting the subclass parse the body, then calling BeginChunk again with the saved length.
/// </summary>
internal abstract class CdrObjectReader
{
    protected abstract void ReadObjectBody(ChunkStreamReader chunk, CdrImageLoader grpHandler, SelneNo.FileFormats.Cdr.Objects.CdrObject obj, int intIndent);

    internal void ReadObject(ChunkStreamReader chunk, CdrImageLoader grpHandler, SelneNo.FileFormats.Cdr.Objects.CdrObject obj, int intIndent)
    {
        int saveLength = chunk.ChunkLength;
        chunk.BeginChunk(intIndent);
        ReadObjectBody(chunk, grpHandler, obj, intIndent);
        chunk.BeginChunk(saveLength);
    }
}
