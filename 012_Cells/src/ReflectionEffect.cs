/*
 * Draws a filled rectangle and two outline strokes, one slanted and one vertical, whose ends come
 * from adjustment values scaled by the shape's size. The constructor first replaces the canvas
 * transform with a mirror or a half turn chosen by the shape kind. Draw then works out the line
 * ends and shifts the rectangle right or down by however far an end falls before its left or top
 * edge. It fills the rectangle, strokes both lines and finishes with DrawContent, which repeats
 * the same geometry to place the text.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;

internal sealed class ReflectionEffect : ShapeBase3
{
  internal ReflectionEffect(Canvas a, float b, float e, Shape2 g)
    : base(a, b, e, g)
  {
    RectangleF rectangleF = new RectangleF();
    // Kind 2 keeps x, negates y and moves down by the render height; kind 3 negates both axes and
    // moves by width and height, a half turn; kind 4 negates x and moves right by the width. Any
    // other kind leaves the transform as it was. ResetTransform runs first so the mirror replaces
    // any earlier transform instead of stacking on it.
    switch (ShapeSettings.ShapeKind)
    {
      case 2:
        float num1 = 1f;
        float num2 = 0.0f;
        float num3 = 0.0f;
        float num4 = -1f;
        float num5 = 0.0f;
        rectangleF = ShapeSettings.GetRenderBounds();
        Matrix matrix = new Matrix(num1, num2, num3, num4, num5, rectangleF.Height);
        GraphicsCanvas.ResetTransform();
        GraphicsCanvas.MultiplyTransform(matrix);
        matrix.Dispose();
        break;
      case 3:
        float num6 = -1f;
        float num7 = 0.0f;
        float num8 = 0.0f;
        float num9 = -1f;
        rectangleF = ShapeSettings.GetRenderBounds();
        float width = rectangleF.Width;
        rectangleF = ShapeSettings.GetRenderBounds();
        float height = rectangleF.Height;
        Matrix matrix1 = new Matrix(num6, num7, num8, num9, width, height);
        GraphicsCanvas.ResetTransform();
        GraphicsCanvas.MultiplyTransform(matrix1);
        matrix1.Dispose();
        break;
      case 4:
        float num10 = -1f;
        float num11 = 0.0f;
        float num12 = 0.0f;
        float num13 = 1f;
        rectangleF = ShapeSettings.GetRenderBounds();
        float width1 = rectangleF.Width;
        Matrix matrix2 = new Matrix(num10, num11, num12, num13, width1, 0.0f);
        GraphicsCanvas.ResetTransform();
        GraphicsCanvas.MultiplyTransform(matrix2);
        matrix2.Dispose();
        break;
    }
  }

  internal override void Draw()
  {
    GraphicsPath graphicsPath1 = new GraphicsPath();
    float num6 = ShapeSettings.GetLeft();
    float num7 = ShapeSettings.GetTop();
    float num8 = ShapeSettings.GetWidth();
    float num9 = ShapeSettings.GetHeight();
    float num10 = 0.0f;
    float num11 = 0.0f;
    float num12 = 0.0f;
    float num13 = 0.0f;
    // With four or more adjustment values, indexes 1 and 3 give the slanted line's start and end
    // x, and indexes 0 and 2 give its start and end y, each divided by 100000 and scaled by width
    // or height; otherwise fixed fractions of the size are used.
    if (ShapeSettings.GetAdjustments() != null)
    {
      if (ShapeSettings.GetAdjustments().Values.Count > 3)
      {
        num10 = Convert.ToSingle(ShapeSettings.GetAdjustments().Values[1]) / 100000f * ShapeSettings.GetWidth();
        num11 = Convert.ToSingle(ShapeSettings.GetAdjustments().Values[3]) / 100000f * ShapeSettings.GetWidth();
        num12 = Convert.ToSingle(ShapeSettings.GetAdjustments().Values[0]) / 100000f * ShapeSettings.GetHeight();
        num13 = Convert.ToSingle(ShapeSettings.GetAdjustments().Values[2]) / 100000f * ShapeSettings.GetHeight();
      }
      else
      {
        num10 = -0.08333f * ShapeSettings.GetWidth();
        num11 = -0.38333f * ShapeSettings.GetWidth();
        num12 = 0.1875f * ShapeSettings.GetHeight();
        num13 = 1.125f * ShapeSettings.GetHeight();
      }
    }
    else
    {
      num10 = -0.08333f * ShapeSettings.GetWidth();
      num11 = -0.38333f * ShapeSettings.GetWidth();
      num12 = 0.1875f * ShapeSettings.GetHeight();
      num13 = 1.125f * ShapeSettings.GetHeight();
    }
    // Min and max on each axis give the overhangs: with the defaults and a 120 by 80 shape, x runs
    // from about -10 to -46 and y from 15 to 90, so num18 (left) becomes 46, num19 (right) 0,
    // num20 (top) 0 and num21 (bottom) 10.
    float num14 = num10 > num11 ? num11 : num10;
    float num15 = num10 < num11 ? num11 : num10;
    float num16 = num12 > num13 ? num13 : num12;
    float num17 = num12 < num13 ? num13 : num12;
    float num18 = 0.0f;
    float num19 = 0.0f;
    float num20 = 0.0f;
    float num21 = 0.0f;
    if (num14 < 0.0)
      num18 = -num14;
    if (num15 > num8)
      num19 = num15 - num8;
    if (num17 > num9)
      num21 = num17 - num9;
    if (num16 < 0.0)
      num20 = -num16;
    // When flipped V, the x ends are mirrored across the width and the right overhang replaces the
    // left offset; flipped H does the same for y with the bottom overhang.
    if (ShapeSettings.GetIsFlippedV())
    {
      num10 = -num10 + num8;
      num11 = -num11 + num8;
      num18 = num19;
    }
    if (ShapeSettings.GetIsFlippedH())
    {
      num12 = -num12 + num9;
      num13 = -num13 + num9;
      num20 = num21;
    }
    // Only the left and top overhangs move the rectangle, and its size stays width by height; in
    // the example it starts 46 units right of the shape's left edge.
    RectangleF rectangleF = new RectangleF(num6 + num18, num7 + num20, num8, num9);
    GraphicsPath graphicsPath2 = new GraphicsPath();
    graphicsPath2.AddRectangle(rectangleF);
    Brush brush = BrushTransforms.CreateDefaultPathBrush(ShapeSettings.GetHandler(), graphicsPath2);
    OutlinePen bvb2 = BrushTransforms.CreatePen(ShapeSettings.GetOutline());
    // The fill applies only when the handler is not no-fill, but both lines are stroked either
    // way.
    if (!ShapeSettings.GetHandler().IsNoFill())
    {
      graphicsPath1.AddRectangle(rectangleF);
      GraphicsCanvas.FillPath(brush, graphicsPath1);
    }
    // In the example the slanted line runs from (left+36, top+15) to (left, top+90), and the
    // vertical line follows x = left+36 over the rectangle's full 80-unit height.
    GraphicsCanvas.DrawLine(bvb2, num6 + num10 + num18, num7 + num12 + num20, num6 + num11 + num18, num7 + num13 + num20);
    GraphicsCanvas.DrawLine(bvb2, num6 + num10 + num18, num7 + num20, num6 + num10 + num18, num7 + num9 + num20);
    graphicsPath1.Dispose();
    graphicsPath2.Dispose();
    if (brush != null)
      brush.Dispose();
    this.DrawContent();
  }

  internal override void DrawContent()
  {
    float num1 = ShapeSettings.GetLeft();
    float num2 = ShapeSettings.GetTop();
    float num3 = ShapeSettings.GetWidth();
    float num4 = ShapeSettings.GetHeight();
    float num9 = 0.0f;
    float num10 = 0.0f;
    float num11 = 0.0f;
    float num12 = 0.0f;
    // Uses the same endpoint math as Draw with the null and count checks merged, which gives the
    // same defaults, so the text rectangle matches the shifted filled rectangle.
    if (ShapeSettings.GetAdjustments() != null && ShapeSettings.GetAdjustments().Values.Count > 3)
    {
      num9 = Convert.ToSingle(ShapeSettings.GetAdjustments().Values[1]) / 100000f * ShapeSettings.GetWidth();
      num10 = Convert.ToSingle(ShapeSettings.GetAdjustments().Values[3]) / 100000f * ShapeSettings.GetWidth();
      num11 = Convert.ToSingle(ShapeSettings.GetAdjustments().Values[0]) / 100000f * ShapeSettings.GetHeight();
      num12 = Convert.ToSingle(ShapeSettings.GetAdjustments().Values[2]) / 100000f * ShapeSettings.GetHeight();
    }
    else
    {
      num9 = -0.08333f * ShapeSettings.GetWidth();
      num10 = -0.38333f * ShapeSettings.GetWidth();
      num11 = 0.1875f * ShapeSettings.GetHeight();
      num12 = 1.125f * ShapeSettings.GetHeight();
    }
    float num13 = num9 > num10 ? num10 : num9;
    float num14 = num9 < num10 ? num10 : num9;
    float num15 = num11 > num12 ? num12 : num11;
    float num16 = num11 < num12 ? num12 : num11;
    float num17 = 0.0f;
    float num18 = 0.0f;
    float num19 = 0.0f;
    float num20 = 0.0f;
    if (num13 < 0.0)
      num17 = -num13;
    if (num14 > num3)
      num18 = num14 - num3;
    if (num16 > num4)
      num20 = num16 - num4;
    if (num15 < 0.0)
      num19 = -num15;
    if (ShapeSettings.GetIsFlippedV())
    {
      num9 = -num9 + num3;
      num10 = -num10 + num3;
      num17 = num18;
    }
    if (ShapeSettings.GetIsFlippedH())
    {
      num11 = -num11 + num4;
      num12 = -num12 + num4;
      num19 = num20;
    }
    RectangleF rectangleF = new RectangleF(num1 + num17, num2 + num19, num3, num4);
    this.DrawText(rectangleF);
  }
}
