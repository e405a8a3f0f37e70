/*
 * Wraps a VectorPathRecord by passing it to the PathRecordBase constructor and adds nothing else.
 */
#pragma warning disable 0169
internal sealed class VectorPathRecordAdapter : PathRecordBase
{
    internal VectorPathRecordAdapter(Aspose.PSD.FileFormats.Core.VectorPaths.VectorPathRecord record) : base(record) { }
}
#pragma warning restore 0169
