/*
 * Writes an object record by serializing two of its region nodes, jar() first and then v(), each
 * with its own RegionNodeSerializer, to the same writer.
 */
using System.IO;

internal sealed class BinaryPayloadWriter : RecordWriterBase
{
    #region Fields
    private readonly ObjectRecord.RecordHandle handle;
    #endregion

    #region Constructors
    internal BinaryPayloadWriter(ObjectRecord.RecordHandle handle)
    {
        this.handle = handle;
    }
    #endregion

    internal override void Write(Record3 record, BinaryWriter writer)
    {
        // Any record that is not an ObjectRecord throws InvalidCastException here.
        ObjectRecord objectRecord = (ObjectRecord)record;
        new RegionNodeSerializer().Write(objectRecord.jar(), writer);
        new RegionNodeSerializer().Write(objectRecord.v(), writer);
    }
}
