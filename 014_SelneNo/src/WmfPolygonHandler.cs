using System;
using SelneNo.FileFormats.Wmf.Objects;

/// <summary>
/// Represents a handler for polygon records.
/// </summary>
internal sealed class WmfPolygonHandler : WmfRecordHandler2
{
    /// <summary>
    /// Reads the record.
    /// </summary>
    /// <param name="obj">The object.</param>
    /// <param name="reader">The reader.</param>
    /// <param name="record">The record.</param>
    /// <exception cref="ArgumentException"></exception>
    public override void ReadRecord(WmfObject obj, WmfReader reader, WmfRecord record)
    {
        if (!(obj is WmfPolygon polyObj))
        {
            throw new ArgumentException(this.GetType().Name + StringDecoder.DecodeString(312920616) + obj.GetType().Name);
        }

        polyObj.NumberOfPoint = reader.ReadInt16();
        polyObj.APoints = reader.ReadPoints(polyObj.NumberOfPoint);
    }

    /// <summary>
    /// Writes the record.
    /// </summary>
    /// <param name="obj">The object.</param>
    /// <param name="writer">The writer.</param>
    /// <exception cref="ArgumentException"></exception>
    public override void WriteRecord(WmfObject obj, BinaryStreamWriter writer)
    {
        if (!(obj is WmfPolygon polyObj))
        {
            throw new ArgumentException(this.GetType().Name + StringDecoder.DecodeString(312920581) + obj.GetType().Name);
        }

        writer.WriteShort((short)polyObj.APoints.Length);
        writer.WritePoints(polyObj.APoints);
    }
}
