using SelneNo;
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
internal sealed class VectorTextStyle : VectorCanvasBase
{
    [JsonProperty] private FontSpec font;
    [JsonProperty] private int TextColor;

    [JsonProperty] private BrushDescriptor brush;

    [JsonProperty] private StrokeStyle pen;

    [JsonConstructor]
    public VectorTextStyle(SelneNo.ImageOptions.VectorRasterizationOptions vectorRasterizationOptions) : base(new NoOpScope(), vectorRasterizationOptions)
    {
        state = new SymbolizerFactory(null);
    }

    /// <summary>
    /// Null is replaced with a black stroke, so the pen is never null after this call.
    /// </summary>
    public void SetPen(StrokeStyle a)
    {
        pen = a ?? new StrokeStyle(ArgbColor.Black);
    }

    /// <summary>
    /// Null is replaced with a white solid fill.
    /// </summary>
    public void SetBrush(BrushDescriptor a)
    {
        brush = a ?? new SolidFill(ArgbColor.White);
    }

    /// <summary>
    /// Null is replaced with a regular font of size 16 and a default descriptor.
    /// </summary>
    public void SetFont(FontSpec a)
    {
        font = a ?? new FontSpec(16f, GeometryConverter2.ToDrawing(FontStyle.Regular), new FontDescriptor2());
    }

    public void SetTextColor(int a)
    {
        TextColor = a;
    }

    public void AddCanvasLayer(TransformMatrix a)
    {
        var layer = new ShapeGroup2();
        canvas.AddChild(layer);
        layer.SetRenderTransform(a);
        canvas = layer;
    }

    /// <summary>
    /// Steps back one layer but never makes rootCanvas current, so a layer directly under the root
    /// stays current.
    /// </summary>
    public void RestoreCanvas()
    {
        ShapeGroup2 parent = canvas.GetParent() as ShapeGroup2;
        if (parent != null && parent != rootCanvas)
            canvas = parent;
    }

    /// <summary>
    /// This method and GetBackgroundBrush both return the stroke set by SetPen, while GetPen
    /// returns the fill set by SetBrush.
    /// </summary>
    public override StrokeStyle GetFillBrush()
    {
        return pen;
    }

    public override StrokeStyle GetBackgroundBrush()
    {
        return pen;
    }

    public override BrushDescriptor GetPen()
    {
        return brush;
    }

    public override FontSpec GetFont()
    {
        return font;
    }

    /// <summary>
    /// Builds a new solid fill from TextColor, read as ARGB, on each call.
    /// </summary>
    public override BrushDescriptor GetStrokePen()
    {
        return new SolidFill(new ArgbColor(TextColor));
    }

    /// <summary>
    /// Draws a horizontal segment one unit long starting at a. It is stroked with the pen and
    /// filled with that pen's brush.
    /// </summary>
    public void DrawUnderline(PointF a)
    {
        var line = CompositeShape.FromLine(GeometryConverter2.ToDrawing(a), GeometryConverter2.ToDrawing(new PointF(a.X + 1, a.Y)));
        line.SetPen(GetFillBrush());
        line.SetBrush(line.GetPen().GetBrush());
        canvas.AddChild(line);
    }
}
