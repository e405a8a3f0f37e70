/*
 * Reads the point of a move-to record when a file is loaded and writes it back when saving. Each
 * method rejects any object that is not a WmfMoveTo.
 */
using System;
using SelneNo.FileFormats.Wmf.Objects;

/// <summary>
/// Reads and writes the point of the record that defines the current drawing position.
/// </summary>
internal sealed class WmfMoveToHandler : WmfRecordHandler2
{
    public override void ExecuteRecord(WmfObject obj, WmfReader reader, WmfRecord record)
    {
        WmfMoveTo moveTo = obj as WmfMoveTo;

        if (moveTo == null)
        {
            throw new ArgumentException(GetType().Name + StringDecoder.DecodeString(312920616) + obj.GetType().Name);
        }

        // Reading uses the swapped point order and writing puts Y first, so the two methods must
        // change together.
        moveTo.Point = reader.ReadSwappedPoint();
    }

    public override void ApplyPoint(WmfObject obj, BinaryStreamWriter writer)
    {
        WmfMoveTo moveTo = obj as WmfMoveTo;

        if (moveTo == null)
        {
            throw new ArgumentException(GetType().Name + StringDecoder.DecodeString(312920581) + obj.GetType().Name);
        }

        writer.WritePointYFirst(moveTo.Point);
    }
}
