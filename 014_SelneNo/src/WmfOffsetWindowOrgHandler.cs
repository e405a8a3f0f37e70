/*
 * Reads and writes the point of an offset-window-origin record for the WMF reader and writer. Both
 * methods accept only a WmfOffsetWindowOrg and otherwise throw ArgumentException. The message
 * names this handler's type and the type actually passed.
 */
using System;
using SelneNo.FileFormats.Wmf.Objects;

internal sealed class WmfOffsetWindowOrgHandler : WmfRecordHandler2
{
    public override void SetWindowOrigin(WmfObject wmfObject, WmfReader reader, WmfRecord record)
    {
        WmfOffsetWindowOrg offsetWindowOrg = wmfObject as WmfOffsetWindowOrg;
        if (offsetWindowOrg == null)
        {
            throw new ArgumentException(GetType().Name + StringDecoder.DecodeString(312920616) + wmfObject.GetType().Name);
        }

        // Keep this reader call matched with the writer call in ExtractWindowOrigin, so that a
        // written point reads back with its coordinates in the same order.
        offsetWindowOrg.Point = reader.ReadSwappedPoint();
    }

    public override void ExtractWindowOrigin(WmfObject wmfObject, BinaryStreamWriter writer)
    {
        WmfOffsetWindowOrg offsetWindowOrg = wmfObject as WmfOffsetWindowOrg;
        if (offsetWindowOrg == null)
        {
            throw new ArgumentException(GetType().Name + StringDecoder.DecodeString(312920581) + wmfObject.GetType().Name);
        }

        writer.WritePointYFirst(offsetWindowOrg.Point);
    }
}
