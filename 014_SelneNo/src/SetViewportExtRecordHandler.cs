/*
 * Moves the point of a viewport-extent record. ProcessRecord fills it from the reader with
 * ReadPointYX, and SelectObjectHandle hands it to the writer. Both throw ArgumentException, naming
 * this handler and the object's type, when given any other record object.
 */
using System;
using SelneNo.FileFormats.Wmf.Objects;

internal sealed class SetViewportExtRecordHandler : WmfRecordHandler
{
    public override void ProcessRecord(WmfObject obj, BinaryStreamReader reader, WmfRecord rec)
    {
        WmfSetViewportExt setViewportExt = obj as WmfSetViewportExt;
        if (!(obj is WmfSetViewportExt))
        {
            throw new ArgumentException(GetType().Name + StringTable.GetString(1522765660) + obj.GetType().Name);
        }

        setViewportExt.Point = reader.ReadPointYX();
    }

    public override void SelectObjectHandle(WmfObject obj, WmfWriter writer)
    {
        WmfSetViewportExt setViewportExt = obj as WmfSetViewportExt;
        if (setViewportExt == null)
        {
            throw new ArgumentException(GetType().Name + StringTable.GetString(1522765691) + obj.GetType().Name);
        }

        writer.cjgx(setViewportExt.Point);
    }
}
