/*
 * Reads and writes the four 16-bit fields of a WMF scale-viewport-extent record. The read order
 * and the write order are the same: YDenom, YNum, XDenom, XNum. Changing either order alone would
 * corrupt round-tripped records. Each method throws ArgumentException naming both the handler and
 * the record type when it is given a record of another type.
 */
using SelneNo.FileFormats.Wmf.Objects;
using System;

// noinspection ALL
// ReSharper disable All
#pragma warning disable 1591
internal sealed class ScaleViewportExtHandler : WmfRecordHandler2
{
    public override void ReadRecord(
      WmfObject record,
      WmfReader reader,
      WmfRecord rawRecord)
    {
        if (!(record is WmfScaleViewportExt wmfScaleViewportExt))
            throw new ArgumentException(GetType().Name + StringDecoder.DecodeString(312920616) + record.GetType().Name);
        wmfScaleViewportExt.YDenom = reader.ReadInt16();
        wmfScaleViewportExt.YNum = reader.ReadInt16();
        wmfScaleViewportExt.XDenom = reader.ReadInt16();
        wmfScaleViewportExt.XNum = reader.ReadInt16();
    }

    public override void WriteRecord(WmfObject record, BinaryStreamWriter writer)
    {
        WmfScaleViewportExt wmfScaleViewportExt = record as WmfScaleViewportExt;
        if (wmfScaleViewportExt == null)
            throw new ArgumentException(GetType().Name + StringDecoder.DecodeString(312920581) + record.GetType().Name);
        writer.WriteShortArray(new short[4]
        {
      wmfScaleViewportExt.YDenom,
      wmfScaleViewportExt.YNum,
      wmfScaleViewportExt.XDenom,
      wmfScaleViewportExt.XNum
        });
    }
}
