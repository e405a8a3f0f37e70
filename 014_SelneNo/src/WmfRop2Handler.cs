/*
 * Reads and writes the parameters of a WMF SetROP2 record. The draw mode is a 16-bit value, and a
 * reserved 16-bit word is read only when the record size exceeds 4. Writing emits only the draw
 * mode, and both directions reject objects that are not WmfSetRop2.
 */
using System;
using SelneNo.FileFormats.Wmf.Consts;
using SelneNo.FileFormats.Wmf.Objects;

internal sealed class WmfRop2Handler : WmfRecordHandler2
{
    public override void ReadParameters(WmfObject obj, WmfReader streamReader, WmfRecord r)
    {
        WmfSetRop2 wmfSetRop2;

        if ((wmfSetRop2 = obj as WmfSetRop2) == null)
        {
            throw new ArgumentException(base.GetType().Name + ".Extend() does not work with " + obj.GetType().Name);
        }

        wmfSetRop2.DrawMode = (WmfBinaryRasterOperation)streamReader.ReadInt16();
        if (r.Size > 4L)
        {
            wmfSetRop2.Reserved = streamReader.ReadUInt16();
        }
    }

    public override void WriteParameters(WmfObject obj, BinaryStreamWriter streamWriter)
    {
        WmfSetRop2 wmfSetRop2;

        if ((wmfSetRop2 = obj as WmfSetRop2) == null)
        {
            throw new ArgumentException(base.GetType().Name + ".Close() does not work with " + obj.GetType().Name);
        }

        streamWriter.WriteShort((short)wmfSetRop2.DrawMode);
    }
}
