/*
 * Reads and writes a shape's bounds and points. Read wraps the incoming object in a ShapeBounds,
 * fills it from the stream and replaces the caller's reference through ref. Write emits the same
 * layout in the same order: rectangle, point count, points.
 */
using System.IO;

internal sealed class KiuCodec : RecordSerializer4
{
  public override bool Read(ref ImageWrapper2 designObject, BinaryReader br, DecoderTables3 readerContext)
  {
    ShapeBounds shapeBounds = new ShapeBounds(designObject);
    shapeBounds.SetBounds(RectangleIO.ReadRect(br));
    // The count written by Write tells ArrayIo2.dpug how many points follow, so the two methods
    // must keep this field order.
    int length = br.ReadInt32();
    shapeBounds.SetPoints(ArrayIo2.dpug(length, br));
    designObject = (ImageWrapper2) shapeBounds;
    return true;
  }

  public override void Write(ImageWrapper2 designObject, BinaryWriter bw, ResourceHolder7 writerContext)
  {
    ShapeBounds shapeBounds = designObject as ShapeBounds;
    RectangleIO.WriteRect(bw, shapeBounds.GetBounds());
    bw.Write(shapeBounds.GetPoints().Length);
    ArrayIo2.dpuh(bw, shapeBounds.GetPoints());
  }
}
