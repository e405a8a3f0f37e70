/*
 * Reads the viewport origin with ReadPointYX and writes it back with cjgx in a single call each
 * way. A record of any other type throws ArgumentException, whose message joins the handler's type
 * name and the record's type name.
 */
using System;
using SelneNo.FileFormats.Wmf;
using SelneNo.FileFormats.Wmf.Objects;

internal sealed class WmfSetViewportOrgHandler : WmfRecordHandler
{
    public WmfSetViewportOrgHandler()
    {
    }

    public override void ProcessRecord(WmfObject obj, BinaryStreamReader reader, WmfRecord wmfReader)
    {
        WmfSetViewportOrg rec = obj as WmfSetViewportOrg;
        if (!(obj is WmfSetViewportOrg))
            throw new ArgumentException(this.GetType().Name + StringTable.GetString(1522765660) + obj.GetType().Name);

        rec.Point = reader.ReadPointYX();
    }

    public override void SelectObjectHandle(WmfObject obj, WmfWriter writer)
    {
        WmfSetViewportOrg item = obj as WmfSetViewportOrg;
        if (item == null)
            throw new ArgumentException(this.GetType().Name + StringTable.GetString(1522765691) + obj.GetType().Name);

        writer.cjgx(item.Point);
    }
}
