/*
 * Reads and writes the fields of a WMF extended flood-fill record. ProcessRecord fills a
 * WmfExtFloodFill from the reader, and SelectObjectHandle passes the same fields to the writer in
 * the same order: mode, color, Y start, X start.
 */
using System;
using SelneNo.FileFormats.Wmf.Consts;
using SelneNo.FileFormats.Wmf.Objects;

internal sealed class FloodFillRecordHandler : WmfRecordHandler
{
    public override void ProcessRecord(WmfObject src, BinaryStreamReader reader, WmfRecord dest)
    {
        var srcObj = src as WmfExtFloodFill;
        // Any other object type is rejected, with both type names in the message.
        if (!(src is WmfExtFloodFill))
        {
            throw new ArgumentException(this.GetType().Name + StringTable.GetString(1522765660) + src.GetType().Name);
        }

        // Mode is read as unsigned 16-bit and the coordinates as signed 16-bit, Y before X.
        srcObj.Mode = (WmfFloodFillMode)reader.ReadUInt16();
        srcObj.ColorRef = reader.ReadColorRef();
        srcObj.YStart = reader.ReadInt16();
        srcObj.XStart = reader.ReadInt16();
    }

    public override void SelectObjectHandle(WmfObject obj, WmfWriter writer)
    {
        var wmfSrcObj = obj as WmfExtFloodFill;
        if (wmfSrcObj == null)
        {
            throw new ArgumentException(this.GetType().Name + StringTable.GetString(1522765691) + obj.GetType().Name);
        }

        writer.cjgp((int)wmfSrcObj.Mode);
        writer.cjhb(wmfSrcObj.ColorRef);
        writer.cjgo(wmfSrcObj.YStart);
        writer.cjgo(wmfSrcObj.XStart);
    }
}
