/*
 * Reads and writes the body of a WMF round-rectangle record: a 16-bit height, a 16-bit width, then
 * the rectangle. Both directions use the same field order, and both reject objects that are not
 * WmfRoundRect with ArgumentException.
 */
using System;
using SelneNo.FileFormats.Wmf.Objects;

internal sealed class WmfRoundRectHandler : WmfRecordHandler {
    public WmfRoundRectHandler() {
    }
    public override void ProcessRecord(SelneNo.FileFormats.Wmf.Objects.WmfObject wmfObject, BinaryStreamReader reader, SelneNo.FileFormats.Wmf.Objects.WmfRecord record) {
        SelneNo.FileFormats.Wmf.Objects.WmfRoundRect roundRect = wmfObject as SelneNo.FileFormats.Wmf.Objects.WmfRoundRect;
        if (!(wmfObject is SelneNo.FileFormats.Wmf.Objects.WmfRoundRect)) {
            throw new System.ArgumentException(GetType().Name + StringTable.GetString(1522765660) + wmfObject.GetType().Name);
        }
        roundRect.Height = reader.ReadInt16();
        roundRect.Width = reader.ReadInt16();
        roundRect.Rectangle = reader.ReadRectangleReversed();
    }
    public override void SelectObjectHandle(SelneNo.FileFormats.Wmf.Objects.WmfObject wmfObject, WmfWriter writer) {
        SelneNo.FileFormats.Wmf.Objects.WmfRoundRect roundRect = wmfObject as SelneNo.FileFormats.Wmf.Objects.WmfRoundRect;
        if (roundRect == null) {
            throw new System.ArgumentException(GetType().Name + StringTable.GetString(1522765691) + wmfObject.GetType().Name);
        }
        writer.cjgo(roundRect.Height);
        writer.cjgo(roundRect.Width);
        writer.cjha(roundRect.Rectangle);
    }
}
