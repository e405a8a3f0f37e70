/*
 * Base for path types that serialize to bytes from the record given at construction.
 */
using Aspose.PSD.FileFormats.Core.VectorPaths;

internal abstract class VectorPathBase
{
    protected VectorPathRecord pathRecord;

    public abstract byte[] ToBytes();

    protected VectorPathBase(VectorPathRecord record)
    {
        this.pathRecord = record;
    }
}
