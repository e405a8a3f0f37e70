/// <summary>
/// Builds styled shapes from drawing requests and hands them to an EditSession through cenf, ceng
/// or the renderer from cenk. Styles, transform, mode and current path all come from the session's
/// cenh(). Most geometry goes through AddGeometry: GetStroke and GetFill choose styles from the
/// mode returned by bmld(), and AddPath then builds the DrawingShape. The Replace methods draw the
/// path held by cenh().bmlh() instead. An unsupported mode logs a warning and sets the errored
/// flag, but drawing still goes ahead.
/// </summary>
internal sealed class ShapeDrawer
{
    /// <summary>
    /// Only SetErrored writes this, and it is only ever called with true, so once set the flag
    /// stays set for the life of the instance.
    /// </summary>
    private bool isErrored;
    private readonly EditSession context;

    internal ShapeDrawer(IPageLayout2 layout, IDocumentWriter writer)
    {
        context = new EditSession(layout, writer);
    }

    public void Commit()
    {
        GetContext().cenf();
    }

    public void AddPolylineShape(ShapeGroup shape, System.Drawing.PointF[] points)
    {
        GetContext().ceng(shape);
    }

    internal void DrawPointMarker(System.Drawing.PointF point, ColorValue2 color)
    {
        // The marker is a 0.02-wide square centred on the transformed point; for example, (1, 1)
        // gives a rectangle at (0.99, 0.99) of size 0.02 by 0.02.
        System.Drawing.PointF transformed = GetContext().cenh().bmkq().aoff(point);
        DrawingShape marker = DrawingShape.dbyc(new System.Drawing.RectangleF(transformed.X - 0.01f, transformed.Y - 0.01f, 0.02f, 0.02f));
        marker.dbyc((FillSource2)new SolidFill(color));
        GetContext().ceng(marker);
    }

    public void PlaceRectangle(System.Drawing.RectangleF rect)
    {
        PathData path = PathData.aegy(rect);
        AddGeometry(path, false, true);
    }

    public void PlaceStyledRectangle(System.Drawing.RectangleF rect)
    {
        PathData path = PathData.aegy(rect);
        // The fill here is never null, so AddPath's early return cannot trigger even though no
        // stroke is given.
        AddPath(path, (NodeWriter2)null, (FillSource2)new SolidFill(GetContext().cenh().bmkx()));
    }

    public void AddMapFeatures(ContentMap map, NodeWriter2 stroke, FillSource2 fill)
    {
        PathData path = new PathData();
        // Each entry of map.ctwu() becomes one figure; an empty map still yields a path, which is
        // drawn whenever stroke or fill is set.
        for (int index = 0; index < map.ctwu().cutj(); index++)
        {
            path.aeha().Add(PathFigure.copg(map.ctwu()[index]));
        }
        AddPath(path, stroke, fill);
    }

    public void PlaceImage(System.Drawing.RectangleF destination, System.Drawing.RectangleF source, byte[] imageBytes)
    {
        PlaceImageWithTransform(destination, source, new TransformMatrix(), imageBytes);
    }

    public void ApplyFeatureAt(ImageDescriptor image, int layer)
    {
        // The image's secondary bounds are mapped through the current transform, and the result is
        // only added with awxq if the renderer returns something.
        System.Drawing.RectangleF bounds = GetContext().cenh().bmkq().aoff().elfp(image.GetSecondaryBounds());
        Drawable drawable = GetContext().cenk().Render(image, bounds, layer);
        if (drawable != null)
        {
            GetContext().cenj().awxq(drawable);
        }
    }

    public void PlaceImageWithTransform(System.Drawing.RectangleF destination, System.Drawing.RectangleF source, TransformMatrix transform, byte[] imageBytes)
    {
        // Missing bytes, or a destination whose width or height MathUtil.efpi flags, ends the call
        // without adding anything.
        if (imageBytes == null || MathUtil.efpi(destination.Width) || MathUtil.efpi(destination.Height))
        {
            return;
        }
        ImageInfo2 info = ImageCodecHelper.LoadFromBytes(imageBytes);
        Border3 image = new Border3(new System.Drawing.PointF(info.beys(), info.beyt()), info.bezh(), imageBytes);
        // The image sits in two groups so that the caller's transform applies inside, while the
        // outer group carries the destination path and the destination-from-source matrix.
        ShapeGroup inner = new ShapeGroup(null);
        inner.ahsr(image);
        inner.bcgj(transform.elfv());
        ShapeGroup outer = new ShapeGroup(null);
        outer.ahsr(inner);
        outer.bcgk(PathData.aegy(destination));
        outer.bcgj(TransformMatrix.elfp(destination, source));
        GetContext().cenf(outer);
    }

    public void AddFeature(PathFigure figure, bool stroke, bool fill)
    {
        PathData path = new PathData(1);
        path.aeha().Add(figure);
        AddGeometry(path, stroke, fill);
    }

    public void AddGeometry(PathData path, bool stroke, bool fill)
    {
        // GetStroke and GetFill are called only for the parts requested, so an unsupported mode is
        // logged only when it actually matters.
        NodeWriter2 strokeStyle = stroke ? GetStroke() : null;
        FillSource2 fillStyle = fill ? GetFill() : null;
        AddPath(path, strokeStyle, fillStyle);
    }

    public void AddGeometryToLayer(PathData path, bool stroke, bool fill, int layer)
    {
        // Unlike AddGeometry, this takes the current stroke and fill directly without checking the
        // mode. It renders through cenk with the mode and layer, and adds the result with awxp.
        NodeWriter2 strokeStyle = stroke ? GetContext().cenh().bmkt() : null;
        FillSource2 fillStyle = fill ? GetContext().cenh().bmku() : null;
        if (strokeStyle == null && fillStyle == null)
        {
            return;
        }
        DrawingShape shape = new DrawingShape(path);
        shape.dbye().aegy(StyleFactory.bfqi(GetContext().cenh().bmlc()));
        shape.dbyc(strokeStyle);
        shape.dbyc(fillStyle);
        shape.bcgj(GetContext().cenh().bmkq().aoff());
        Drawable drawable = GetContext().cenk().RenderElement(shape, GetContext().cenh().bmld(), layer);
        if (drawable != null)
        {
            GetContext().cenj().awxp(drawable);
        }
    }

    private NodeWriter2 GetStroke()
    {
        GeometryKind mode = GetContext().cenh().bmld();
        switch (mode)
        {
        // These four modes are accepted silently; any other is logged and flagged, but the current
        // stroke is still returned.
        case GeometryKind.Black:
        case GeometryKind.Nop:
        case GeometryKind.CopyPen:
        case GeometryKind.White:
            break;
        default:
            GetLogger().Layout().beti(LogLevel.Warning, LogCategory.Metafile, StringTable2.Lookup(-2076960967), (object)EnumLabels.GetHighlightName(GetContext().cenh().bmld()));
            SetErrored(true);
            break;
        }
        return GetContext().cenh().bmkt();
    }

    private FillSource2 GetFill()
    {
        switch (GetContext().cenh().bmld())
        {
        // Nop means no fill, Black and White use fixed solid colours, and CopyPen uses the current
        // fill; any other mode falls back to the current fill after a warning.
        case GeometryKind.Nop:
            return null;
        case GeometryKind.Black:
            return new SolidFill(ColorValue2.dhwv);
        case GeometryKind.White:
            return new SolidFill(ColorValue2.dibu);
        case GeometryKind.CopyPen:
            return GetContext().cenh().bmku();
        default:
            GetLogger().Layout().beti(LogLevel.Warning, LogCategory.Metafile, StringTable2.Lookup(-2076960967), (object)EnumLabels.GetHighlightName(GetContext().cenh().bmld()));
            SetErrored(true);
            return GetContext().cenh().bmku();
        }
    }

    private void AddPath(PathData path, NodeWriter2 stroke, FillSource2 fill)
    {
        // A shape with neither stroke nor fill would draw nothing, so none is created.
        if (stroke == null && fill == null)
        {
            return;
        }
        DrawingShape shape = new DrawingShape(path);
        shape.dbye().aegy(StyleFactory.bfqi(GetContext().cenh().bmlc()));
        shape.dbyc(stroke);
        shape.dbyc(fill);
        GetContext().cenf(shape);
    }

    public void CommitShape(ShapeGroup shape)
    {
        GetContext().cenf(shape);
    }

    public ShapeGroup TakeLastShape()
    {
        return GetContext().cenj().awxt();
    }

    public void ReplaceMarker()
    {
        FillSource2 fill = GetContext().cenh().bmku();
        // Both the current path and a fill are required. ehza is called before drawing here and in
        // ReplaceStyles, but not in ReplaceFillStyle.
        if (GetContext().cenh().bmlh().ehzb() == null || fill == null)
        {
            return;
        }
        GetContext().cenh().bmlh().ehza();
        DrawCurrentPath(null, fill);
    }

    public void ReplaceFillStyle()
    {
        NodeWriter2 stroke = GetStroke();
        if (GetContext().cenh().bmlh().ehzb() == null || stroke == null)
        {
            return;
        }
        DrawCurrentPath(stroke, null);
    }

    public void ReplaceStyles()
    {
        // Both styles are resolved before the path check, so a warning and the error flag can
        // occur even when no path exists and nothing is drawn.
        FillSource2 fill = GetFill();
        NodeWriter2 stroke = GetStroke();
        if (GetContext().cenh().bmlh().ehzb() == null || (fill == null && stroke == null))
        {
            return;
        }
        GetContext().cenh().bmlh().ehza();
        DrawCurrentPath(stroke, fill);
    }

    private void DrawCurrentPath(NodeWriter2 stroke, FillSource2 fill)
    {
        // Callers have already checked that ehzb() is non-null. The transform is applied to the
        // path object itself, and the shape is then built from that same object.
        GetContext().cenh().bmlh().ehzb().aegy(GetContext().cenh().bmkq().aoff().elfv());
        DrawingShape shape = new DrawingShape(GetContext().cenh().bmlh().ehzb());
        shape.dbye().aegy(StyleFactory.bfqi(GetContext().cenh().bmlc()));
        shape.dbyc(stroke);
        shape.dbyc(fill);
        GetContext().cenf(shape);
    }

    public bool IsErrored()
    {
        return isErrored;
    }

    private void SetErrored(bool value)
    {
        isErrored = value;
    }

    public EditSession GetContext()
    {
        return context;
    }

    public LayoutContext4 GetLogger()
    {
        // Logging is reached through the session's ceng() and its page header.
        return GetContext().ceng().GetPageHeader();
    }
}
