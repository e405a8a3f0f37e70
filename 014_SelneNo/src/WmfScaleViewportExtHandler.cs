/*
 * Reads and writes a scale-viewport-extent WMF record as four Int16 values, in YDenom, YNum,
 * XDenom, XNum order.
 */
using System;
using SelneNo.FileFormats.Wmf.Objects;

internal sealed class WmfScaleViewportExtHandler : WmfRecordHandler
{
    public WmfScaleViewportExtHandler()
    {
    }

    public override void ProcessRecord(WmfObject wmfObject, BinaryStreamReader reader, WmfRecord record)
    {
        WmfScaleViewportExt scaleViewportExt = wmfObject as WmfScaleViewportExt;
        // Any other record type throws ArgumentException, whose message includes the handler and
        // object type names.
        if (!(wmfObject is WmfScaleViewportExt))
            throw new ArgumentException(this.GetType().Name + StringTable.GetString(1522765660) + wmfObject.GetType().Name);
        scaleViewportExt.YDenom = reader.ReadInt16();
        scaleViewportExt.YNum = reader.ReadInt16();
        scaleViewportExt.XDenom = reader.ReadInt16();
        scaleViewportExt.XNum = reader.ReadInt16();
    }

    public override void SelectObjectHandle(WmfObject wmfObject, WmfWriter ms)
    {
        WmfScaleViewportExt scaleViewportExt = wmfObject as WmfScaleViewportExt;
        if (scaleViewportExt == null)
            throw new ArgumentException(this.GetType().Name + StringTable.GetString(1522765691) + wmfObject.GetType().Name);
        // The values are passed in the same order that ProcessRecord reads them, so a record read
        // and then written keeps its field order.
        ms.cjgs(new short[4]
        {
            scaleViewportExt.YDenom,
            scaleViewportExt.YNum,
            scaleViewportExt.XDenom,
            scaleViewportExt.XNum
        });
    }
}
