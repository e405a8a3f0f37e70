using SelneNo.FileFormats.Emf.EmfPlus.Records;
using SelneNo.FileFormats.Emf.EmfPlus.Consts;
using System.IO;

/// <summary>
/// Represents: EmfPlusDrawImagePoints Record. 
/// This Record draws an image by using points to scale and skew the image. 
/// &lt;see cref="http://msdn.microsoft.com/en-us/library/dd389894.aspx"/&gt;.
/// </summary>
internal sealed class EmfPlusDrawImagePointsHandler : EmfPlusRecordSerializer
{
    /// <summary>
    /// Dumps record to stream.
    /// </summary>
    /// <param name="record">Record.</param>
    /// <param name="writer">Binary writer.</param>
    /// <param name="context">Context.</param>
    public override void InitializeWrite(EmfPlusRecord record, BinaryWriter writer, RecordWriteContext context)
    {
        EmfPlusDrawImagePoints emrObj = record as EmfPlusDrawImagePoints;

        writer.Write(emrObj.ImageAttributesId);
        writer.Write((int)emrObj.SrcUnit);
        RectangleFIo.WriteRectangleF(emrObj.SrcRect, writer);
        writer.Write(emrObj.PointData.Length);

        if (emrObj.Relative)
        {
            RelativePointSerializer.WritePoints(emrObj.PointData, writer);
        }
        else if (emrObj.Compressed)
        {
            PointArraySerializer.WritePoints(emrObj.PointData, writer);
        }
        else
        {
            PointFSerializer.WritePointFArray(emrObj.PointData, writer);
        }
    }

    /// <summary>
    /// Parses from stream.
    /// </summary>
    /// <param name="record">Record.</param>
    /// <param name="reader">Binary Reader.</param>
    /// <param name="context">Context.</param>
    /// <returns>Returns parsed state. True in case of success.</returns>
    public override bool ReadRecord(ref EmfPlusRecord record, BinaryReader reader, EmfPlusObjectState context)
    {
        EmfPlusDrawImagePoints emrObj = new EmfPlusDrawImagePoints(record);
        emrObj.ImageAttributesId = reader.ReadInt32();
        emrObj.SrcUnit = (EmfPlusUnitType)reader.ReadInt32();
        emrObj.SrcRect = RectangleFIo.ReadRectangleF(reader);
        int count = reader.ReadInt32();
        if (count < 0)
        {
            return false;
        }

        Stream baseStream = reader.BaseStream;
        if (baseStream.CanSeek && count > baseStream.Length - baseStream.Position)
        {
            return false;
        }

        if (emrObj.Relative)
        {
            emrObj.PointData = RelativePointSerializer.ReadPoints(count, reader);
        }
        else if (emrObj.Compressed)
        {
            emrObj.PointData = PointArraySerializer.ReadPoints(count, reader);
        }
        else
        {
            emrObj.PointData = PointFSerializer.ReadPointFArray(count, reader);
        }

        record = emrObj;
        return true;
    }
}
