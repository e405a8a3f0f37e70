/// <summary>
/// Moves every shape in the model by the matrix and its E and F offsets, then feeds the shapes one
/// at a time to the geometry when it acts as an IRenderSink.
/// </summary>
internal sealed class EntityDispatcher : ContentRenderer
{
    internal override void Render(AffineMatrix matrix, DrawingModel model, IIndexedGeometry geometry)
    {
        model.TransformShapes(matrix);
        model.TranslateShapes(matrix.GetE(), matrix.GetF());
        IRenderSink sink = geometry as IRenderSink;
        if (sink == null)
        {
            return;
        }
        // Shapes are dispatched by runtime type in the order tested, Point2D5 flushes the sink,
        // and shapes matching no check are skipped.
        foreach (IGeometry item in model.GetShapes().fbdv())
        {
            CoordinatePoint point = item as CoordinatePoint;
            if (point != null)
            {
                sink.Submit(point);
                continue;
            }
            Point2D2 point2D = item as Point2D2;
            if (point2D != null)
            {
                sink.Submit(point2D);
            }
            else
            {
                Triangle2D triangle = item as Triangle2D;
                if (triangle != null)
                {
                    sink.__n58f639875fc1feddccc2b731(triangle);
                }
                else if (item is Point2D5)
                {
                    sink.Flush();
                }
            }
        }
    }
}
