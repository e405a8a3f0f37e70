/*
 * Reads and writes the point of an offset-viewport-origin WMF record. ApplyRecord fills the
 * object's Point from the reader with ReadSwappedPoint, and ApplyContext writes it back with
 * WritePointYFirst. Both need the object to be a WmfOffsetViewPortOrg; otherwise they throw an
 * ArgumentException that names the handler and the actual type.
 */
using System;

internal sealed class WmfViewPortOrgHandler2 : WmfRecordHandler2
{
    public override void ApplyRecord(SelneNo.FileFormats.Wmf.Objects.WmfObject obj, WmfReader ps, SelneNo.FileFormats.Wmf.Objects.WmfRecord c)
    {
        SelneNo.FileFormats.Wmf.Objects.WmfOffsetViewPortOrg wmfOffsetViewPortOrg = obj as SelneNo.FileFormats.Wmf.Objects.WmfOffsetViewPortOrg;
        if (wmfOffsetViewPortOrg == null)
        {
            throw new ArgumentException(GetType().Name + StringDecoder.DecodeString(312920616) + obj.GetType().Name);
        }

        wmfOffsetViewPortOrg.Point = ps.ReadSwappedPoint();
    }

    public override void ApplyContext(SelneNo.FileFormats.Wmf.Objects.WmfObject obj, BinaryStreamWriter c)
    {
        SelneNo.FileFormats.Wmf.Objects.WmfOffsetViewPortOrg wmfOffsetViewPortOrg = obj as SelneNo.FileFormats.Wmf.Objects.WmfOffsetViewPortOrg;
        if (wmfOffsetViewPortOrg == null)
        {
            throw new ArgumentException(GetType().Name + StringDecoder.DecodeString(312920581) + obj.GetType().Name);
        }

        c.WritePointYFirst(wmfOffsetViewPortOrg.Point);
    }
}
