using System.IO;
using SelneNo.FileFormats.Emf.EmfPlus.Records;

/// <summary>
/// EmfPlusDrawRects serializer
/// </summary>
internal sealed class EmfPlusDrawRectsCodec : EmfPlusRecordSerializer
{
    /// <summary>
    /// Initializes a new instance of the <see cref="EmfPlusDrawRectsCodec"/> class.
    /// </summary>
    public EmfPlusDrawRectsCodec()
        : base()
    {
    }

    #region Read/Write

    /// <summary>
    /// Deserializes record from the stream.
    /// </summary>
    /// <param name="record">The record.</param>
    /// <param name="reader">The stream reader.</param>
    /// <param name="context">Deserialization context</param>
    /// <returns>Returns true if the serialization was success</returns>
    public override bool ReadPayload(ref EmfPlusRecord record, System.IO.BinaryReader reader, EmfPlusObjectState context)
    {
        EmfPlusDrawRects recordTyped = new EmfPlusDrawRects(record);
        int pointsCount = reader.ReadInt32();
        if (recordTyped.Compressed == true)
        {
            recordTyped.RectData = Int16RectangleIO.ReadRectangles(pointsCount, reader);
        }
        else
        {
            recordTyped.RectData = RectangleFIo.ReadRectangleFArray(pointsCount, reader);
        }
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
        EmfPlusDrawRects recordTyped = record as EmfPlusDrawRects;
        writer.Write(recordTyped.RectData.Length);
        if (recordTyped.Compressed == true)
        {
            Int16RectangleIO.WriteRectangles(recordTyped.RectData, writer);
        }
        else
        {
            RectangleFIo.WriteRectangleFArray(recordTyped.RectData, writer);
        }
    }

    #endregion Read/Write
}
