/*
 * A record processor whose ProcessRecord override does nothing, so records passed to it are left
 * unprocessed.
 */
using SelneNo.FileFormats.Cdr.Objects;

internal sealed class EmptyCdrVisitor2 : RecordProcessorBase
{
    public EmptyCdrVisitor2()
    {
    }

    protected override void ProcessRecord(CdrBinaryReader binaryReader, CdrReader reader, SelneNo.FileFormats.Cdr.Objects.CdrObject cdrObject, int index)
    {
    }
}
