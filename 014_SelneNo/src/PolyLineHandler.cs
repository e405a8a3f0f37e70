using System;
using SelneNo.FileFormats.Wmf.Objects;

/// <summary>
/// Implements WmfPolyLine object loader class to load binary WMF records to records objects
/// </summary>
internal sealed class PolyLineHandler : WmfRecordHandler2
{
    /// <summary>
    /// Loads record from stream to record according to record specific algorithm
    /// </summary>
    /// <param name="o">Record object to load data to</param>
    /// <param name="reader">WmfObject data reader</param>
    /// <param name="r">WmfRecord do load parameters from</param>
    public override void ReadPayload(WmfObject o, WmfReader reader, WmfRecord r)
    {
        WmfPolyLine polyLine;
        // A record object of the wrong type is rejected with ArgumentException before anything is
        // read.
        if ((polyLine = o as WmfPolyLine) == null)
        {
            throw new ArgumentException((GetType().Name + StringDecoder.DecodeString(312920616)) + o.GetType().Name);
        }

        // The point count is read as a signed 16-bit value and sets how many points follow.
        polyLine.NumberOfPoint = reader.ReadInt16();
        polyLine.APoints = reader.ReadPoints(polyLine.NumberOfPoint);
    }

    /// <summary>
    /// Saves objects record to binary writer
    /// </summary>
    /// <param name="o">Object to save data from</param>
    /// <param name="writer">WmfObject data writer</param>
    public override void WritePayload(WmfObject o, BinaryStreamWriter writer)
    {
        WmfPolyLine polyLine;
        if ((polyLine = o as WmfPolyLine) == null)
        {
            throw new ArgumentException((GetType().Name + StringDecoder.DecodeString(312920581)) + o.GetType().Name);
        }

        // The count written is taken from the array length, not NumberOfPoint, so it always
        // matches the points written. A length above 32767 wraps in the short cast.
        writer.WriteShort((short)polyLine.APoints.Length);
        writer.WritePoints(polyLine.APoints);
    }
}
