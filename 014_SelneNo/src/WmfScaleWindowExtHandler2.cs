/*
 * Reads and writes the four 16-bit fields of a WMF scale-window-extent record. Both directions use
 * the order Y denominator, Y numerator, X denominator, X numerator, so a written record reads back
 * unchanged.
 */
using System;
using SelneNo.FileFormats.Wmf.Objects;

internal sealed class WmfScaleWindowExtHandler2 : WmfRecordHandler2
{
    public override void ReadRecord(WmfObject wmfObject, WmfReader reader, WmfRecord record)
    {
        WmfScaleWindowExt scaleWindowExt = wmfObject as WmfScaleWindowExt;
        // A null object also fails this check, but then building the message calls
        // wmfObject.GetType(), which throws NullReferenceException instead.
        if (scaleWindowExt == null)
        {
            throw new ArgumentException(GetType().Name + StringDecoder.DecodeString(312920616) + wmfObject.GetType().Name);
        }

        scaleWindowExt.YDenom = reader.ReadInt16();
        scaleWindowExt.YNum = reader.ReadInt16();
        scaleWindowExt.XDenom = reader.ReadInt16();
        scaleWindowExt.XNum = reader.ReadInt16();
    }

    public override void WriteRecord(WmfObject wmfObject, BinaryStreamWriter writer)
    {
        WmfScaleWindowExt scaleWindowExt = wmfObject as WmfScaleWindowExt;
        if (scaleWindowExt == null)
        {
            throw new ArgumentException(GetType().Name + StringDecoder.DecodeString(312920581) + wmfObject.GetType().Name);
        }

        writer.WriteShortArray(new short[] { scaleWindowExt.YDenom, scaleWindowExt.YNum, scaleWindowExt.XDenom, scaleWindowExt.XNum });
    }
}
