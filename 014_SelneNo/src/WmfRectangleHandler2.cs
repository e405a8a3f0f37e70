/*
 * Reads and writes the rectangle of a WMF rectangle record, rejecting any other record type with
 * an ArgumentException that names this handler and the object's actual type. Reading uses
 * ReadRectangleReversed, and writing passes the rectangle to the writer's cjha.
 */
using System;

internal sealed class WmfRectangleHandler2 : WmfRecordHandler
{
    public override void ProcessRecord(SelneNo.FileFormats.Wmf.Objects.WmfObject a, BinaryStreamReader b, SelneNo.FileFormats.Wmf.Objects.WmfRecord c)
    {
        if (!(a is SelneNo.FileFormats.Wmf.Objects.WmfRectangle wmfRectangle))
        {
            throw new ArgumentException(GetType().Name + StringTable.GetString(1522765660) + a.GetType().Name);
        }
        wmfRectangle.Rectangle = b.ReadRectangleReversed();
    }

    public override void SelectObjectHandle(SelneNo.FileFormats.Wmf.Objects.WmfObject a, WmfWriter b)
    {
        if (!(a is SelneNo.FileFormats.Wmf.Objects.WmfRectangle wmfRectangle))
        {
            throw new ArgumentException(GetType().Name + StringTable.GetString(1522765691) + a.GetType().Name);
        }
        b.cjha(wmfRectangle.Rectangle);
    }
}
