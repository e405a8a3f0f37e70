/*
 * Reads the single point of a move-to record into a WmfMoveTo with ReadPointYX and writes it back
 * with WritePoint. Each direction throws ArgumentException, naming the handler and the actual
 * object type, when the object is not a WmfMoveTo.
 */
using System;
using SelneNo.FileFormats.Wmf.Objects;

internal sealed class WmfMoveToHandler2 : WmfRecordHandler
{
    public WmfMoveToHandler2()
    {
    }

    public override void ProcessRecord(WmfObject destination, BinaryStreamReader source, WmfRecord record)
    {
        WmfMoveTo wmfMoveTo = destination as WmfMoveTo;
        if (!(destination is WmfMoveTo))
        {
            throw new ArgumentException(GetType().Name + StringTable.GetString(1522765660) + destination.GetType().Name);
        }

        // Nothing else is read from the stream for this record.
        wmfMoveTo.Point = source.ReadPointYX();
    }

    public override void SelectObjectHandle(WmfObject source, WmfWriter destination)
    {
        WmfMoveTo wmfMoveTo = source as WmfMoveTo;
        if (wmfMoveTo == null)
        {
            throw new ArgumentException(GetType().Name + StringTable.GetString(1522765691) + source.GetType().Name);
        }

        destination.WritePoint(wmfMoveTo.Point);
    }
}
