/*
 * Handles only PointPrimitive2 elements and throws ArgumentException for any other type. In the
 * measuring pass it sets the state's origin to each anchor point in turn, which leaves the last
 * one set. In the drawing pass it adds all anchor points, converted to PointF, to the current
 * brush.
 */
using System;

internal sealed class ItemListWriter : ProcessorBase2
{
    public override void Process(Element5 element, bool measureOnly, IRenderState state)
    {
      PointPrimitive2 primitive = element as PointPrimitive2;
      if (primitive == null)
        throw new ArgumentException(this.GetType().Name + ResourceStrings2.GetString(-923761204) + element.GetType().Name);
      if (measureOnly)
      {
        for (int i = 0; i < primitive.GetAnchorPoints().Length; ++i)
          state.SetOrigin(primitive.GetAnchorPoints()[i]);
      }
      else
      {
        state.GetBrush().AddPoints(PointConverter2.ToPointF(primitive.GetAnchorPoints()));
      }
    }
}
