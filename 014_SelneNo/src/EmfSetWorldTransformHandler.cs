/*
 * Reads and writes a world-transform EMF record whose body is a single matrix handled by MatrixIO.
 */
using System.IO;
using SelneNo.FileFormats.Emf.Emf.Records;

internal sealed class EmfSetWorldTransformHandler
: EmfRecordHandlerBase
{
    public override bool ReadRecord( ref EmfRecord record, BinaryReader reader, ReadContext context )
    {
        // The generic record read so far is replaced by an EmfSetWorldTransform built from it.
        record = new EmfSetWorldTransform(record) { Xform = MatrixIO.ReadMatrix( reader ) };
        return true;
    }

    public override void WriteRecord( EmfRecord record, BinaryWriter writer, ConfigHolder config )
    {
        MatrixIO.WriteMatrix( writer, ( (EmfSetWorldTransform)record ).Xform );
    }
}
