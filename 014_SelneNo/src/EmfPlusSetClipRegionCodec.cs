using SelneNo.FileFormats.Emf.EmfPlus.Records;

/// <summary>
/// EmfPlusSetClipRegion serializer
/// </summary>
internal sealed class EmfPlusSetClipRegionCodec : EmfPlusRecordSerializer
{
    /// <summary>
    /// Initializes a new instance of the <see cref="EmfPlusSetClipRegionCodec"/> class.
    /// </summary>
    public EmfPlusSetClipRegionCodec()
        : base()
    {
    }

    /// <summary>
    /// Deserializes record from the stream.
    /// </summary>
    /// <param name="record">The record.</param>
    /// <param name="reader">The stream reader.</param>
    /// <param name="context">Deserialization context</param>
    /// <returns>Returns true if the serialization was success</returns>
    public override bool ReadRecord(ref EmfPlusRecord record, System.IO.BinaryReader reader, EmfPlusObjectState context)
    {
        EmfPlusSetClipRegion recordTyped = new EmfPlusSetClipRegion(record);
        record = recordTyped;
        return true;
    }

    /// <summary>
    /// Serializes record to the stream.
    /// </summary>
    /// <param name="record">The record.</param>
    /// <param name="writer">The stream writer.</param>
    /// <param name="context">Serialization context</param>
    public override void InitializeWrite(EmfPlusRecord record, System.IO.BinaryWriter writer, RecordWriteContext context)
    {
    }
}
