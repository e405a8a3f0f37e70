/// <summary>
/// Unions the rectangles built from each item's bmeu() at the default origin. If GetIndex() is zero
/// or negative, it returns cdwc() instead. The first item is unioned with itself, which leaves the
/// result unchanged.
/// </summary>
internal sealed class RangeSumEvaluator : RectangleUnionBase
{
    internal override RenderResult2 CreateOutput(ShapeRecord5 a, RenderBridge b, DeviceContext2 c)
    {
        IndexedRecord6 g = (IndexedRecord6)a;
        if (g.GetIndex() > 0)
        {
            IntRectangle i = new IntRectangle(g.GetItems()[0].bmeu(), default(PixelPoint));
            int k;
            for (k = 0; k < g.GetItems().Length; k++)
            {
                i = IntRectangle.Union(i, new IntRectangle(g.GetItems()[k].bmeu(), default(PixelPoint)));
            }
            return new RenderResult2(i);
        }
        return RenderResult2.cdwc();
    }
}
