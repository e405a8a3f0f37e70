/*
 * Reads the body of an EMF PlgBlt record into an EmfPlgBlt. The fields come in record order:
 * bounds, three destination points, the source rectangle, the source transform and background
 * colour, then offsets and sizes for the source and mask bitmaps. Two WmfDibRecord objects use
 * those offsets and sizes to read each bitmap.
 */
using System.IO;
using SelneNo.FileFormats.Emf.Emf.Consts;
using SelneNo.FileFormats.Emf.Emf.Records;
using SelneNo.FileFormats.Wmf.Consts;
using Point=SelneNo.Point;

internal sealed class PlgBltRecordReader : EmfRecordHandler2
{
  public override bool TryRead(ref EmfRecord record, BinaryReader reader, EmfPlusObjectState state)
  {
    // Steps back over the 8 bytes read before this call to get the record's start position, which
    // is passed with each set of offsets to WmfDibRecord.
    long position = reader.BaseStream.Position - 8L;
    EmfPlgBlt emfPlgBlt = new EmfPlgBlt(record);
    emfPlgBlt.Bounds = RectangleSerializer.ReadRectangle(reader);
    emfPlgBlt.AptlDest = new Point[3]
    {
      PointIO.ReadPoint(reader),
      PointIO.ReadPoint(reader),
      PointIO.ReadPoint(reader)
    };
    emfPlgBlt.XSrc = reader.ReadInt32();
    emfPlgBlt.YSrc = reader.ReadInt32();
    emfPlgBlt.CxSrc = reader.ReadInt32();
    emfPlgBlt.CySrc = reader.ReadInt32();
    emfPlgBlt.XFormSrc = MatrixSerializer.ReadMatrix(reader);
    emfPlgBlt.BkSrcArgb32Color = RgbColorSerializer.ReadRgb(reader);
    emfPlgBlt.UsageSrc = (EmfDibColors) reader.ReadInt32();
    int offBmiSrc = reader.ReadInt32();
    int cbBmiSrc = reader.ReadInt32();
    int offBitsSrc = reader.ReadInt32();
    int cbBitsSrc = reader.ReadInt32();
    emfPlgBlt.XMask = reader.ReadInt32();
    emfPlgBlt.YMask = reader.ReadInt32();
    emfPlgBlt.UsageMask = (EmfDibColors) reader.ReadInt32();
    int offBmiMask = reader.ReadInt32();
    int cbBmiMask = reader.ReadInt32();
    int offBitsMask = reader.ReadInt32();
    int cbBitsMask = reader.ReadInt32();
    WmfDibRecord sourceRecord = new WmfDibRecord(position, emfPlgBlt.Size, offBmiSrc, cbBmiSrc, offBitsSrc, cbBitsSrc,
      (WmfColorUsageEnum) emfPlgBlt.UsageSrc);
    emfPlgBlt.SourceBitmap = sourceRecord.ReadBitmap(reader);
    WmfDibRecord maskRecord = new WmfDibRecord(position, emfPlgBlt.Size, offBmiMask, cbBmiMask, offBitsMask, cbBitsMask,
      (WmfColorUsageEnum) emfPlgBlt.UsageMask);
    emfPlgBlt.MaskBitmap = maskRecord.ReadBitmap(reader);
    record = emfPlgBlt;
    // Always reports success and replaces the caller's record reference with the new EmfPlgBlt.
    return true;
  }
}
