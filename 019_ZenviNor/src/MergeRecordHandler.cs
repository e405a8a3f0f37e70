/// <summary>
/// Computes the bounds of a ShapeData as the union of rectangles built from each segment's bmeu()
/// value and a default PixelPoint. It returns cdwc() when there are no segments.
/// </summary>
internal sealed class MergeRecordHandler : RectangleUnionBase
{
    internal override RenderResult2 CreateOutput(ShapeRecord5 ted, RenderBridge edtx, DeviceContext2 edty)
    {
        ShapeData shape = (ShapeData)ted;

        if (shape.GetSegments().Length != 0)
        {
            IntRectangle bounds = new IntRectangle(shape.GetSegments()[0].bmeu(), default(PixelPoint));

            // Starting at 0 unions the first rectangle with itself, which leaves the result
            // unchanged.
            for (int i = 0; i < shape.GetSegments().Length; i++)
            {
                bounds = IntRectangle.Union(bounds, new IntRectangle(shape.GetSegments()[i].bmeu(), default(PixelPoint)));
            }

            return new RenderResult2(bounds);
        }

        return RenderResult2.cdwc();
    }
}
