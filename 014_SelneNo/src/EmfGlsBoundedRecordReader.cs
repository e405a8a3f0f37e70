using SelneNo.FileFormats.Emf.Emf.Records;
using System;
using System.IO;

/// <summary>
/// Reads <see cref="EmfGlsBoundedRecord"/> records.
/// </summary>
internal sealed class EmfGlsBoundedRecordReader : EmfRecordHandlerBase
{
    /// <summary>
    /// Deserializes the specified <see cref="EmfRecord"/> by binary reader.
    /// </summary>
    /// <param name="record"><see cref="EmfRecord"/></param>
    /// <param name="reader"><see cref="BinaryReader"/></param>
    /// <param name="context"><see cref="ReadContext"/></param>
    /// <returns>Always <c>true</c>.</returns>
    public override bool ReadRecord(ref EmfRecord record, BinaryReader reader, ReadContext context)
    {
        EmfGlsBoundedRecord glsBoundRecord = new EmfGlsBoundedRecord(record);
        glsBoundRecord.Bounds = RectangleIO.ReadRectangle(reader);
        int numBytes = reader.ReadInt32();
        glsBoundRecord.CbData = numBytes;
        if (numBytes > 0)
        {
            if (reader.BaseStream.CanSeek)
            {
                long remaining = reader.BaseStream.Length - reader.BaseStream.Position;
                numBytes = (int)Math.Max(0, Math.Min(numBytes, remaining));
            }

            glsBoundRecord.Data = reader.ReadBytes(numBytes);
        }

        record = glsBoundRecord;
        return true;
    }
}
