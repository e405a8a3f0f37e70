/*
 * Writes pen, brush and image painting commands for one page through the context's adapter into an
 * ImageDataWriter2. WritePen writes the stroke brush, width, cap, join, optional miter limit and,
 * for non-solid pens, a dash array. The array is scaled to the pen width and adjusted when caps
 * extend the dashes. Non-solid brushes, images and image streams are first registered with the
 * PageFrame, whose returned description is written by label. Each image call places a unit-square
 * matrix over its bounds between the adapter calls dbyg and dbyh.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class PdfPainter
{
   private readonly RenderContext3 context;
   private readonly ImageDataWriter2 writer;
   private readonly PageFrame frame;

   internal PdfPainter(RenderContext3 context, PageFrame frame, ImageDataWriter2 writer)
   {
      this.context = context;
      this.frame = frame;
      this.writer = writer;
   }

   /// <summary>
   /// These patterns are in units of pen width. They are shared statics, so BuildDashArray clones
   /// them before scaling.
   /// </summary>
   private static readonly float[] SolidPattern = new float[0];
   private static readonly float[] DashPattern = new float[] { 3, 1 };
   private static readonly float[] DotPattern = new float[] { 1, 1 };
   private static readonly float[] DashDotPattern = new float[] { 3, 1, 1, 1 };
   private static readonly float[] DashDotDotPattern = new float[] { 3, 1, 1, 1, 1, 1 };

   internal void WritePen(PenStyle2 pen)
   {
      // The pen's brush is always written as a stroke, with no transform.
      this.WriteBrush(pen.GetBrush(), true, null);
      this.context.GetAdapter().dbyq(pen.GetWidth(), this.writer);
      int capCode = GetLineCapCode(pen);
      this.context.GetAdapter().dbyr(capCode, this.writer);
      int joinCode = GetLineJoinCode(pen);
      this.context.GetAdapter().dbys(joinCode, this.writer);
      // The miter limit is written only for MiterClipped joins.
      if (pen.GetLineJoin() == LineJoin.MiterClipped)
      {
         this.context.GetAdapter().dbyt(pen.GetMiterLimit(), this.writer);
      }
      if (pen.GetDashStyle() != DashStyle.Solid)
      {
         int dashCapCode = 0;
         // The dash cap replaces the line cap only when both start and end caps mapped to 0. The
         // dash array is cap-adjusted when either code is non-zero.
         if (capCode == 0)
         {
            dashCapCode = GetDashCapCode(pen);
            this.context.GetAdapter().dbyr(dashCapCode, this.writer);
         }
         // The dash offset is written as given, without the width scaling applied to the array.
         WriteDashArray(BuildDashArray(pen, capCode != 0 || dashCapCode != 0), pen.GetDashOffset(), this.writer);
      }
   }

   private static void WriteDashArray(float[] pattern, float offset, ImageDataWriter2 output)
   {
      output.WriteFloats(pattern);
      output.WriteText(StringTable.GetString(1522931482));
      output.WriteText(PostScriptWriter.FormatFloat(offset));
      output.WriteText(StringTable.GetString(1522554171));
   }

   internal void WriteBrush(BrushBase brush, bool stroke, Transform2D transform)
   {
      // Type 0 is treated as solid and cast to SolidBrushHolder. Every other type becomes a
      // frame-registered handle written with a stroke or fill label.
      if ((int)brush.GetBrushType() == 0)
      {
         this.WriteSolidBrush((SolidBrushHolder)brush, stroke);
      }
      else
      {
         BrushHandle handle = this.frame.cjab(brush, transform);
         this.context.GetAdapter().dbyk(PaintSource.GetEmpty(), stroke, this.writer);
         this.writer.WriteLabelValues(StringTable.GetString(1522555608), handle.GetDescription(), stroke ? StringTable.GetString(1522554135) : StringTable.GetString(1522554157));
      }
   }

   private void WriteSolidBrush(SolidBrushHolder brush, bool stroke)
   {
      ArgbColor color = brush.GetBrush();
      // When the context flag is set, a colour with alpha under 255 is passed through
      // ArgbColor.Blend with a colour whose four components are all 255.
      if (this.context.IsFlagSet() && brush.GetBrush().GetAlpha() < 255)
      {
         color = ArgbColor.Blend(color, new ArgbColor(255, 255, 255, 255));
      }
      this.context.GetAdapter().dbyl(color, stroke, this.writer);
   }

   internal void WriteImage(byte[] data, CropRegion crop, System.Drawing.RectangleF bounds, ColorRange range, bool flip, RasterImageNode node)
   {
      this.context.GetAdapter().dbyg(this.writer);
      Transform2D matrix;
      if (flip)
      {
         // The matrix maps the unit square onto bounds, with a negative height and the origin at
         // the bottom edge when flipped. For example, bounds 10, 20, 100, 50 give 100, 0, 0, −50,
         // 10, 70, so y 0 maps to 70 and y 1 maps to 20.
         matrix = new Transform2D(bounds.Width, 0, 0, -bounds.Height, bounds.X, bounds.Y + bounds.Height);
      }
      else
      {
         matrix = new Transform2D(bounds.Width, 0, 0, bounds.Height, bounds.X, bounds.Y);
      }
      this.context.GetAdapter().dbyi(matrix, this.writer);
      ImageResource image = this.frame.cjad(data, crop, range, node);
      this.writer.WriteLabelValue(StringTable.GetString(1522554137), image.GetDescription());
      this.context.GetAdapter().dbyh(this.writer);
   }

   internal void WriteImage(byte[][] data, CropRegion crop, System.Drawing.RectangleF bounds, ColorRange range, bool flip, RasterImageNode node)
   {
      this.context.GetAdapter().dbyg(this.writer);
      Transform2D matrix;
      if (flip)
      {
         matrix = new Transform2D(bounds.Width, 0, 0, -bounds.Height, bounds.X, bounds.Y + bounds.Height);
      }
      else
      {
         matrix = new Transform2D(bounds.Width, 0, 0, bounds.Height, bounds.X, bounds.Y);
      }
      this.context.GetAdapter().dbyi(matrix, this.writer);
      ImageResource image = this.frame.cjad(data, crop, range, node);
      this.writer.WriteLabelValue(StringTable.GetString(1522554137), image.GetDescription());
      this.context.GetAdapter().dbyh(this.writer);
   }

   internal void WriteImage(IImageData data, CropRegion crop, System.Drawing.RectangleF bounds, ColorRange range, bool flip, RasterImageNode node)
   {
      this.context.GetAdapter().dbyg(this.writer);
      Transform2D matrix;
      if (flip)
      {
         matrix = new Transform2D(bounds.Width, 0, 0, -bounds.Height, bounds.X, bounds.Y + bounds.Height);
      }
      else
      {
         matrix = new Transform2D(bounds.Width, 0, 0, bounds.Height, bounds.X, bounds.Y);
      }
      this.context.GetAdapter().dbyi(matrix, this.writer);
      ImageResource image = this.frame.cjad(data, crop, range, node);
      this.writer.WriteLabelValue(StringTable.GetString(1522554137), image.GetDescription());
      this.context.GetAdapter().dbyh(this.writer);
   }

   internal void WriteImageStreams(int imageIndex, Size pixelSize, SizeF size, System.Action<System.IO.Stream> writeFirst, System.Action<System.IO.Stream> writeSecond)
   {
      this.context.GetAdapter().dbyg(this.writer);
      // Stream images are always flipped, and they are placed at the origin with the given size.
      Transform2D matrix = new Transform2D(size.Width, 0, 0, -size.Height, 0, size.Height);
      this.context.GetAdapter().dbyi(matrix, this.writer);
      PageStreamWriter stream = this.frame.cjae(imageIndex, pixelSize, writeFirst, writeSecond);
      this.writer.WriteLabelValue(StringTable.GetString(1522554137), stream.GetDescription());
      this.context.GetAdapter().dbyh(this.writer);
   }

   private static int GetLineCapCode(PenStyle2 pen)
   {
      // A Square or Round start cap decides the result. The end cap is checked only otherwise, so
      // a Flat start with a Round end gives 1.
      LineCap cap = pen.GetStartCap();
      switch (cap)
      {
         case LineCap.Square: return 2;
         case LineCap.Round: return 1;
      }
      cap = pen.GetEndCap();
      switch (cap)
      {
         case LineCap.Square: return 2;
         case LineCap.Round: return 1;
      }
      return 0;
   }

   private static int GetLineJoinCode(PenStyle2 pen)
   {
      LineJoin join = pen.GetLineJoin();
      switch (join)
      {
         case LineJoin.Bevel: return 2;
         case LineJoin.Round: return 1;
      }
      return 0;
   }

   private static int GetDashCapCode(PenStyle2 pen)
   {
      if (pen.GetDashCap() == DashCap.Round)
      {
         return 1;
      }
      return 0;
   }

   /// <summary>
   /// Custom patterns come from the pen. Any style not listed throws.
   /// </summary>
   private static float[] BuildDashArray(PenStyle2 pen, bool adjustForCaps)
   {
      float[] pattern;
      switch (pen.GetDashStyle())
      {
         case DashStyle.Solid:
            pattern = SolidPattern;
            break;
         case DashStyle.Dash:
            pattern = DashPattern;
            break;
         case DashStyle.Dot:
            pattern = DotPattern;
            break;
         case DashStyle.DashDot:
            pattern = DashDotPattern;
            break;
         case DashStyle.DashDotDot:
            pattern = DashDotDotPattern;
            break;
         case DashStyle.Custom:
            pattern = pen.GetDashPattern();
            break;
         default:
            throw new System.InvalidOperationException(StringTable.GetString(1523015291));
      }
      // The clone keeps in-place scaling from changing the shared static arrays or the pen's own
      // custom array.
      float[] result = (float[])pattern.Clone();
      ScaleDashArray(pen, result, adjustForCaps);
      return result;
   }

   private static void ScaleDashArray(PenStyle2 pen, float[] pattern, bool adjustForCaps)
   {
      // Dashes at even indexes lose 1 and gaps at odd indexes gain 1 when adjusting, and each is
      // then multiplied by max(width, 1). For example, Dash {3,1} at width 2 gives {6,2}, or {4,4}
      // when adjusted.
      float scale = Math.Max(pen.GetWidth(), 1f);
      for (int i = 0; i < pattern.Length; i++)
      {
         if (GeneralUtils.IsOdd(i))
         {
            float gap = pattern[i];
            if (adjustForCaps)
            {
               gap++;
            }
            pattern[i] = gap * scale;
         }
         else
         {
            float dash = pattern[i];
            if (adjustForCaps)
            {
               dash--;
            }
            pattern[i] = dash * scale;
         }
      }
   }
}
