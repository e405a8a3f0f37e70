/// <summary>
/// Renders an image-points record through drawing methods that subclasses implement. RenderEntity
/// may first load a bitmap state. It then either hands a canvas fill straight to DrawCanvas, or
/// builds a transform from the target and points, scales it for some EMF documents, and calls
/// ApplyTransform and then DrawDocument. The constructor binds the visitor's Process method as a
/// callback for subclasses.
/// </summary>
internal abstract class ShapeRenderer9
{
    protected readonly ShapeRenderer9.RenderCallback callback;

    public abstract void DrawPath(PacketHeader3 header, RenderState11 state);

    public abstract void DrawCanvas(Canvas2 canvas, Offset2D[] points, FloatRect target, UnitKind unit, GraphicsState2 graphicsState, RenderState11 state);

    public abstract void DrawDocument(DocumentFile document, Offset2D[] points, AffineMatrix8 transform, FloatRect target, RenderState11 state);

    public abstract void ApplyTransform(FloatRect bounds, AffineMatrix8 transform, Brushes brush, RenderState11 state);

    protected ShapeRenderer9(DelegatingRecordVisitor visitor)
    {
        callback = new ShapeRenderer9.RenderCallback(visitor.Process);
    }

    public void RenderEntity(ImagePointsRecord record, RenderState11 state)
    {
        PageSetup pageSetup;
        DocumentFile document;
        Offset2D[] points;
        ImageLoaderBase fill;
        FloatRect target;
        AffineMatrix8 transform;
        GraphicsState2 graphicsState = null;
        // uint.MaxValue means no bitmap, and graphicsState then stays null. Any other value is
        // cast to int and used to load one.
        if (record.GetAttributes() != uint.MaxValue) {
            state.LoadBitmap((int)record.GetAttributes());
            graphicsState = state.GetBitmap();
        }
        fill = state.GetFill();
        points = StrategyBase.ToNativeArray(record.GetPoints());
        target = record.GetTarget().ToFloatRect();
        AffineMatrix8 scale;
        Canvas2 canvas;
        // Canvas fills skip the transform, bounds and EMF scaling below and return early.
        if (fill is WrappedByteSource) {
            canvas = ((WrappedByteSource)fill).GetSource();
            DrawCanvas(canvas, points, target, (UnitKind)record.GetSource(), graphicsState, state);
            return;
        }
        transform = new AffineMatrix8(target, points);
        // Any fill that is not a canvas source must be a DocumentFile, or this cast throws
        // InvalidCastException.
        document = (DocumentFile)fill;
        double ratioX, ratioY;
        float footerX, footerY, scaleX, scaleY;
        if (document.CreateMetadata() == ColorMode8.Emf && ((EmfDocument)document).GetAngle() < 96.0f && ((EmfDocument)document).GetOpacity() < 96.0f) {
            EmfDocument emf = (EmfDocument)document;
            pageSetup = emf.GetMetafile().GetPageSetup();
            // Computes the origin-to-extent ratio per axis. For example, origin X 1000 over extent
            // X 2000 gives 0.5. A footer width of 20000 then gives 20000 / 100 * 0.5 = 100, and an
            // EMF width of 300 yields scaleX 3.
            ratioX = (float)pageSetup.GetOrigin().GetX() / (float)pageSetup.GetExtent().GetX();
            ratioY = (float)pageSetup.GetOrigin().GetY() / (float)pageSetup.GetExtent().GetY();

            footerX = (float)(pageSetup.GetFooter().GetWidth() / 100f * ratioX);
            footerY = (float)(pageSetup.GetFooter().GetHeight() / 100f * ratioY);

            scaleX = (emf.GetWidth()) / footerX;
            scaleY = (emf.GetHeight()) / footerY;

            scale = new AffineMatrix8();
            scale.Scale(scaleX, scaleY);

            transform.Multiply(scale);
        }

        FloatRect bounds = ComputeBounds(points);
        // The bounds come from the raw points, not the transformed ones. The transform is applied
        // before the document is drawn.
        ApplyTransform(bounds, transform, Brushes.Solid, state);
        DrawDocument(document, points, transform, target, state);
    }

    private FloatRect ComputeBounds(Offset2D[] points)
    {
        float minX, minY;
        int index;
        float maxX, maxY;
        int count = points.Length;
        // An empty array yields FloatRect.Empty. Otherwise, points (1,5) and (4,2) give x 1, y 2,
        // width 3 and height 3.
        if (count == 0) {
            return FloatRect.Empty;
        }

        minX = points[0].GetX();
        minY = points[0].GetY();
        maxX = points[0].GetX();
        maxY = points[0].GetY();
        for (index = 1; index < count; index++)
        {
            Offset2D point = points[index];
            minX = System.Math.Min(minX, point.GetX());
            minY = System.Math.Min(minY, point.GetY());
            maxX = System.Math.Max(maxX, point.GetX());
            maxY = System.Math.Max(maxY, point.GetY());
        }

        return new FloatRect(minX, minY, maxX - minX, maxY - minY);
    }

    public delegate void RenderCallback(PacketHeader3 header, RenderState11 state);
}
