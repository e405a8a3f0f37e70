/*
 * Decodes a PlgBlt EMF record. The fixed fields are read in the order they sit in the stream. The
 * source and mask bitmaps are read last, through their offset and size pairs, after every fixed
 * field has been consumed.
 */
using System.IO;
using SelneNo;
using SelneNo.FileFormats.Emf.Emf.Consts;
using SelneNo.FileFormats.Emf.Emf.Records;
using SelneNo.FileFormats.Wmf.Consts;

internal sealed class PlgBltRecordHandler : EmfRecordHandlerBase
{
    public override bool ReadRecord(ref EmfRecord obj, BinaryReader reader, ReadContext context)
    {
        // This is taken before any field is read and moved back 8 bytes. Both bitmap readers get
        // this same base together with rec.Size, so the source and the mask share one base
        // position.
        var bitmapEndPosition = reader.BaseStream.Position - 8;
        var rec = new EmfPlgBlt(obj);
        rec.Bounds = RectangleIO.ReadRectangle(reader);
        Point[] points = new Point[3];
        points[0] = PointSerializer.ReadPoint(reader);
        points[1] = PointSerializer.ReadPoint(reader);
        points[2] = PointSerializer.ReadPoint(reader);
        rec.AptlDest = points;
        rec.XSrc = reader.ReadInt32();
        rec.YSrc = reader.ReadInt32();
        rec.CxSrc = reader.ReadInt32();
        rec.CySrc = reader.ReadInt32();
        rec.XFormSrc = MatrixIO.ReadMatrix(reader);
        rec.BkSrcArgb32Color = ColorIO.ReadColor(reader);
        // The usage is read as an EMF enum here and cast to the WMF enum when the bitmap readers
        // are built.
        rec.UsageSrc = (EmfDibColors)reader.ReadInt32();
        var offBmiSrc = reader.ReadInt32();
        var cbBmiSrc = reader.ReadInt32();
        var offBitsSrc = reader.ReadInt32();
        var cbBitsSrc = reader.ReadInt32();
        rec.XMask = reader.ReadInt32();
        rec.YMask = reader.ReadInt32();
        rec.UsageMask = (EmfDibColors)reader.ReadInt32();
        var offBmiMask = reader.ReadInt32();
        var cbBmiMask = reader.ReadInt32();
        var offBitsMask = reader.ReadInt32();
        var cbBitsMask = reader.ReadInt32();
        WmfDibRecord dibSrc = new WmfDibRecord(bitmapEndPosition, rec.Size, offBmiSrc, cbBmiSrc, offBitsSrc, cbBitsSrc, (WmfColorUsageEnum)rec.UsageSrc);
        // The source bitmap is read before the mask bitmap, and each reader uses its own offset
        // and size pair.
        rec.SourceBitmap = dibSrc.ReadBitmap(reader);
        WmfDibRecord dibMask = new WmfDibRecord(bitmapEndPosition, rec.Size, offBmiMask, cbBmiMask, offBitsMask, cbBitsMask, (WmfColorUsageEnum)rec.UsageMask);
        rec.MaskBitmap = dibMask.ReadBitmap(reader);
        obj = rec;
        return true;
    }
}
