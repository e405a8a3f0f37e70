/*
 * Draws records, images, processed contexts and clip rectangles onto a host Graphics object, and
 * writes bitmap pixel rows to a binary stream. Each GraphicsRenderer overload takes the Graphics
 * from the GraphicsContext. The box overload scales the transform for high-DPI display units, sets
 * clipping and then hands the record to RecordDispatcher. PixelDataWriter writes an optional
 * palette and then every row, skipping stride padding. DistanceCalculator gives the squared
 * distance between two points.
 */
using System.IO;
using Aspose.Drawing;
using Aspose.Drawing.Drawing2D;
using Aspose.Drawing.Imaging;

internal abstract class RenderHandlerBase : RenderComponent
{
    protected RenderHandlerBase(RenderComponentOptions options) : base(options)
    {
    }
}
internal sealed class GraphicsRenderer : GraphicsRendererBase
{
    public GraphicsRenderer(RendererOptions options) : base(options)
    {
    }

    public override void Render(
      BoxRecord record,
      GraphicsContext context)
    {
      Graphics g = context.GetHostObject<Graphics>();
      Matrix originalTransform = g.Transform;
      int dpi = record.Clone().GetDevice().GetDpi();
      int baseDpi = 96;
      // Integer division means only whole multiples count: 192 dpi gives 2, but 144 dpi gives 1,
      // so no scaling is applied.
      int scale = dpi / baseDpi;
      if (context.GetUnitType() == FontUnitKind.UnitTypeDisplay && scale > 1)
      {
        Matrix matrix = g.Transform;
        // Append applies the scale after the existing transform, so drawn output is enlarged in
        // device space.
        matrix.Multiply(new Matrix((float) scale, 0.0f, 0.0f, (float) scale, 0.0f, 0.0f), MatrixOrder.Append);
        g.Transform = matrix;
      }
      try
      {
        // The returned flag replaces IsDirty, so the context carries the updated state to later
        // calls.
        context.IsDirty = RenderingHelper.ApplyClipWithTransform(g, context.GetDeviceClip(), context.GetCombinedTransform(), context.IsDirty);
        // The world clip is cloned and mapped back through the inverse of the combined transform
        // before it is applied, so the context's own region is not altered.
        Region region = context.GetWorldClip().Clone();
        Matrix inverse = context.GetCombinedTransform();
        inverse.Invert();
        region.Transform(inverse);
        RenderingHelper.ApplyClip(g, region);
        RecordDispatcher.Invoke(record, context);
      }
      finally
      {
        // Restoring in finally removes the DPI scaling even if dispatch throws.
        g.Transform = originalTransform;
      }
    }

    public override void Render(
      Image image,
      PointF[] points,
      RectangleF sourceRect,
      GraphicsUnit unit,
      ImageAttributes attributes,
      GraphicsContext context)
    {
      RenderingHelper.DrawImageWithAttributes(image, points, sourceRect, unit, attributes, context.GetHostObject<Graphics>());
    }

    public override void Render(
      ProcessingContext processingContext,
      PointF[] points,
      Matrix transform,
      RectangleF bounds,
      GraphicsContext context)
    {
      ContextRenderer renderer = ContextRenderer.FromContext(processingContext);
      // The renderer draws into the context bitmap first and then onto the Graphics with the given
      // transform.
      renderer.Render(context.GetBitmap());
      renderer.Render((object) context.GetHostObject<Graphics>(), transform);
    }

    public override void Render(
      RectangleF rect,
      Matrix transform,
      CombineMode mode,
      GraphicsContext context)
    {
      context.GetHostObject<Graphics>().SetClip(rect, mode);
    }
}
internal sealed class PixelDataWriter : ComponentSerializer
{
    private readonly BitmapData2 bitmapData;

    internal PixelDataWriter(BitmapData2 bitmapData)
    {
      this.bitmapData = bitmapData;
    }

    internal override void Serialize(RecordBase record, BinaryWriter writer)
    {
      ImageData imageData = (ImageData) record;
      // The palette, when flagged, is written before any pixel rows.
      if (FlagBits.HasBit16(this.bitmapData.GetFlags()))
        new PaletteSerializer().Serialize(imageData.GetPalette(), writer);
      // Bits per pixel times width over eight, rounded up, gives the unpadded row size; 24 bits
      // at width 10 gives 30 bytes.
      int rowBytes = (FlagBits.HighByte(this.bitmapData.GetFlags()) * this.bitmapData.GetWidth() + 7) / 8;
      // Stride minus row size is the padding after each row; stride 32 with 30 row bytes skips 2.
      // Skipping it by Seek needs a seekable stream.
      int padding = this.bitmapData.GetStride() - rowBytes;
      byte[][] rows = imageData.GetRows();
      for (int index = 0; index < rows.Length; ++index)
      {
        writer.Write(rows[index]);
        writer.BaseStream.Seek((long) padding, SeekOrigin.Current);
      }
    }
}
internal sealed class DistanceCalculator
{
    public DistanceCalculator()
    {
    }

    public static float SquaredDistance(
      ControlPoint first,
      ControlPoint second)
    {
      // The square root is skipped; for (3,4) and (0,0) the result is 25, which orders points the
      // same as the true distance.
      float dx = first.X - second.X;
      float dy = first.Y - second.Y;
      return dx * dx + dy * dy;
    }
}
