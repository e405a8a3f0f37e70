/*
 * Turns the float bounding boxes of a shape's primitives into layout and mask records. Each
 * builder converts the shape with PrimitiveConverter, asks for per-primitive bounds and folds them
 * together with FloatRect.Union. When no bounds come back, the result is a box running from
 * float.MinValue to float.MaxValue.
 */
using System;
using ZenviNor;

internal static class LayerBoundsHelper
{
  private static RectangleF unboundedRectangle = new RectangleF(float.MinValue, float.MinValue, float.MaxValue, float.MaxValue);
  private static FloatRect unboundedBounds = new FloatRect(float.MinValue, float.MinValue, float.MaxValue, float.MaxValue);

  public static RectangleF GetUnboundedRectangle() => unboundedRectangle;

  /// <summary>
  /// Uses the default transform. Each primitive's box becomes an integer Rectangle by truncation,
  /// so an X of 3.9 gives 3. The union of all boxes becomes the layout bounds, and the primitive
  /// count becomes its priority, which is 0 when none are found.
  /// </summary>
  public static LayoutWriter BuildBoundsGroup(ShapeBuilder a)
  {
    FloatRect[] iagArray = PrimitiveConverter.ToPrimitiveList(a).GetBounds(DefaultSettings.GetTransform());
    Rectangle[] rectangleArray;
    FloatRect bounds;
    int length;
    if (iagArray == null || iagArray.Length == 0)
    {
      length = 0;
      bounds = unboundedBounds;
      rectangleArray = new Rectangle[0];
    }
    else
    {
      length = iagArray.Length;
      bounds = iagArray[0];
      rectangleArray = new Rectangle[length];
      rectangleArray[0] = new Rectangle((int) iagArray[0].GetX(), (int) iagArray[0].GetY(), (int) iagArray[0].GetWidth(), (int) iagArray[0].GetHeight());
      for (int num = 1; num < iagArray.Length; ++num)
      {
        bounds = FloatRect.Union(bounds, iagArray[num]);
        rectangleArray[num] = new Rectangle((int) iagArray[num].GetX(), (int) iagArray[num].GetY(), (int) iagArray[num].GetWidth(), (int) iagArray[num].GetHeight());
      }
    }
    LayoutWriter writer = new LayoutWriter();
    writer.SetBounds(rectangleArray);
    ViewSettings2 settings = new ViewSettings2();
    settings.SetPriority(length);
    settings.SetBounds(new Rectangle((int) bounds.GetX(), (int) bounds.GetY(), (int) bounds.GetWidth(), (int) bounds.GetHeight()));
    writer.SetLayout(settings);
    return writer;
  }

  /// <summary>
  /// The record's bounds are the rounded result of GetCombinedBounds. With no primitives, only the
  /// bounds and layer 6 are set. Otherwise each primitive yields one child holding its rounded
  /// location as a single point, with Top and Width taken from the box's rounded top and bottom.
  /// </summary>
  public static ShapeRecord3 BuildMaskInfo(ShapeBuilder a)
  {
    FloatRect[] iagArray = PrimitiveConverter.ToPrimitiveList(a).GetBounds(new AffineMatrix8());
    RectangleF rectangleF = GetCombinedBounds(a);
    ShapeRecord3 enb = new ShapeRecord3();
    enb.SetBounds(Rectangle.Round(rectangleF));
    enb.SetLayer(6);
    if (iagArray.Length == 0)
      return enb;
    enb.SetChildren(new PointSetBounds[iagArray.Length]);
    for (int index = 0; index < iagArray.Length; ++index)
    {
      enb.GetChildren()[index] = new PointSetBounds();
      enb.GetChildren()[index].Points(new Point[1]);
      Point point = new Point((int) Math.Round((double) iagArray[index].GetLocation().GetX()), (int) Math.Round((double) iagArray[index].GetLocation().GetY()));
      enb.GetChildren()[index].Points()[0] = point;
      enb.GetChildren()[index].Top((int) Math.Round((double) iagArray[index].GetTop()));
      enb.GetChildren()[index].Width((int) Math.Round((double) iagArray[index].GetBottom()));
    }
    return enb;
  }

  /// <summary>
  /// A single box is returned directly, several are joined pairwise, and null or empty input gives
  /// the unbounded rectangle.
  /// </summary>
  public static RectangleF GetCombinedBounds(ShapeBuilder a)
  {
    FloatRect[] iagArray = PrimitiveConverter.ToPrimitiveList(a).GetBounds(new AffineMatrix8());
    if (iagArray == null || iagArray.Length == 0)
      return unboundedRectangle;
    if (iagArray.Length == 1)
      return new RectangleF(iagArray[0].GetX(), iagArray[0].GetY(), iagArray[0].GetWidth(), iagArray[0].GetHeight());
    FloatRect bounds = iagArray[0];
    for (int index = 1; index < iagArray.Length; ++index)
      bounds = FloatRect.Union(bounds, iagArray[index]);
    return new RectangleF(bounds.GetX(), bounds.GetY(), bounds.GetWidth(), bounds.GetHeight());
  }
}
