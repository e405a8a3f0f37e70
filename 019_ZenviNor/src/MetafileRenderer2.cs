/// <summary>
/// Replays a tree of metafile nodes onto a RenderBridge by acting as the visitor for the tree.
/// Shape groups collect their geometry in a shared PathRecorder2 and are filled and stroked when
/// the group closes; text, images and nested nodes are drawn directly. Every node that carries a
/// transform or clip is wrapped in paired PushState and PopState calls, which save the bridge's
/// state on two stacks and restore it afterwards. The public entry points change the bridge's unit,
/// width factor and transform, play the tree, then put the previous settings back.
/// </summary>
internal sealed class MetafileRenderer2 : VisualNode {
    private RenderBridge bridge;
    /// <summary>
    /// A single shared state object, created once and passed to every text export and text-path
    /// call.
    /// </summary>
    private static readonly RenderState3 defaultState;
    private TempFileManager tempFiles;
    private readonly PathRecorder2 pathRecorder = new PathRecorder2();
    private readonly System.Collections.Stack transformStack = new System.Collections.Stack();
    private readonly System.Collections.Stack penStack = new System.Collections.Stack();
    static MetafileRenderer2() {
        defaultState = new RenderState3();
    }
    public MetafileRenderer2() {
    }
    public void PlayMetafile(NodeBase5 root, RenderBridge target) {
        if (root == null) {
            throw new System.ArgumentNullException(ResourceStrings2.GetString(-923744591));
        }
        if (target == null) {
            throw new System.ArgumentNullException(ResourceStrings2.GetString(-923744634));
        }
        // The bridge is switched to points with a width factor of 1 while the tree plays, and the
        // caller's unit and width are put back afterwards.
        UnitKind previousUnit = target.GetColor();
        target.SetColor(UnitKind.Point);
        float previousWidth = target.GetWidth();
        target.SetWidth(1f);
        bridge = target;
        bridge.SetLayer((ColorMatrix3)4);
        // The temp file manager is kept in a field so that font loading during the visit can use
        // it. It is disposed once the tree has been visited.
        TempFileManager fileManager = tempFiles = new TempFileManager();
        using (fileManager) {
            root.Visit(this);
        }
        target.SetWidth(previousWidth);
        target.SetColor(previousUnit);
    }
    public FloatPoint MeasureMetafileSize(NodeBase5 root, FloatPoint size, RenderBridge target, float offsetX, float offsetY, float scale) {
        if (root == null) {
            throw new System.ArgumentNullException(ResourceStrings2.GetString(-923744629));
        }
        if (target == null) {
            throw new System.ArgumentNullException(ResourceStrings2.GetString(-923744624));
        }
        if (scale <= 0f) {
            throw new System.ArgumentOutOfRangeException(ResourceStrings2.GetString(-923744667));
        }
        AffineMatrix8 transform = CreateBaseTransform(target, offsetX, offsetY);
        // Scales the base transform uniformly. After the tree plays, the given size is converted
        // back from points into the target's units and multiplied by the same scale.
        transform.Scale(scale, scale, (MatrixOrder)0);
        AffineMatrix8 previousTransform = target.GetTarget();
        target.SetTarget(transform);
        try {
            PlayMetafile(root, target);
        } finally {
            target.SetTarget(previousTransform);
        }
        Offset2D measured = ConvertFromPoints(size.ToPointF(), target);
        return new FloatPoint(measured.GetX() * scale, measured.GetY() * scale);
    }
    public float GetScaleFactor(NodeBase5 root, FloatPoint size, RenderBridge target, float offsetX, float offsetY, float width, float height) {
        if (root == null) {
            throw new System.ArgumentNullException(ResourceStrings2.GetString(-923744662));
        }
        if (target == null) {
            throw new System.ArgumentNullException(ResourceStrings2.GetString(-923744641));
        }
        if (width <= 0f) {
            throw new System.ArgumentOutOfRangeException(ResourceStrings2.GetString(-923744700));
        }
        if (height <= 0f) {
            throw new System.ArgumentOutOfRangeException(ResourceStrings2.GetString(-923744695));
        }
        AffineMatrix8 transform = CreateBaseTransform(target, offsetX, offsetY);
        Offset2D available = ConvertToPoints(new Offset2D(width, height), target);
        // Taking the smaller ratio keeps the aspect ratio within the available area; for example,
        // 200x100 points available for a 100x100 size gives ratios 2 and 1, so the scale is 1.
        float scaleX = available.GetX() / size.GetX();
        float scaleY = available.GetY() / size.GetY();
        float scale = System.Math.Min(scaleX, scaleY);
        transform.Scale(scale, scale, (MatrixOrder)0);
        AffineMatrix8 previousTransform = target.GetTarget();
        target.SetTarget(transform);
        PlayMetafile(root, target);
        target.SetTarget(previousTransform);
        return scale;
    }
    public override void __ndef89a04178b3c0a136d8a93(TextShape text) {
        // Text whose font size is below 0.1 is skipped entirely, so no state is pushed and none
        // needs popping.
        if (text.GetFont().dtzz() < 0.1f) {
            return;
        }
        PushState(text);
        Offset2D origin = new Offset2D(text.GetPositionX(), text.GetLeftOffset());
        switch (true) {
        // The fill pass runs only when mode bit 1 is set and the fill is not a fully transparent
        // solid colour; a brush of kind 0 is treated as a SolidFill for the transparency check.
        case var tempF01 when (text.GetMode() & (Brush4)1) == (Brush4)1 && text.GetLocation() != null && ((int)text.GetLocation().GetKind() != 0 || ((SolidFill)text.GetLocation()).GetShape() != ArgbColor3.Transparent):
            using (DisposableResource fillBrush = BrushConverter2.CreateBrush(text.GetLocation())) {
                using (TextFont font = FontCache2.LoadFont(text.GetFont(), tempFiles, UnitKind.Point)) {
                    bridge.Export(text.GetText(), font, fillBrush, origin, defaultState);
                }
            }
            break;
        }
        switch (true) {
        // The outline pass needs mode bit 2 and a visible stroke paint. It builds a path from the
        // glyphs and strokes it, drawing after the fill so the outline lies on top.
        case var tempF2 when (text.GetMode() & (Brush4)2) == (Brush4)2 && text.GetBounds() != null && text.GetBounds().eqyl() != null && ((int)text.GetBounds().eqyl().GetKind() != 0 || ((SolidFill)text.GetBounds().eqyl()).GetShape() != ArgbColor3.Transparent):
            PathBuilder5 outlinePath = new PathBuilder5();
            using (TextFont font = FontCache2.LoadFont(text.GetFont(), tempFiles, UnitKind.Point)) {
                outlinePath.AddString(text.GetText(), font.GetFamily(), (int)font.GetStyle(), text.GetFont().dtzz(), origin, defaultState);
            }
            using (Pen4 pen = RenderSettingsFactory.CreateStyle(text.GetBounds(), bridge.GetTarget())) {
                bridge.Bind(pen, outlinePath);
            }
            break;
        }
        PopState(text);
    }
    public override void Add4(VisitableNode2 node) {
        PushState(node);
    }
    public override void Remove4(VisitableNode2 node) {
        PopState(node);
    }
    public override void Add2(ShapeGroup group) {
        PushState(group);
        // The recorder gathers every path visited between Add2 and Remove2 of this group, so the
        // group can be painted as one figure.
        pathRecorder.Add2(group);
    }
    public override void Remove2(ShapeGroup group) {
        pathRecorder.Remove2(group);
        // The fill is drawn before the stroke so the outline is not covered. Either step is
        // skipped when its paint is null, and the state is popped only after both.
        if (group.GetPaint() != null) {
            using (DisposableResource fillBrush = BrushConverter2.CreateBrush(group.GetPaint())) {
                bridge.Embed(fillBrush, pathRecorder.GetRecorder());
            }
        }
        if (group.__n09ddfa621a3ff899c84a3726() != null) {
            using (Pen4 pen = RenderSettingsFactory.CreateStyle(group.__n09ddfa621a3ff899c84a3726(), bridge.GetTarget())) {
                bridge.Bind(pen, pathRecorder.GetRecorder());
            }
        }
        PopState(group);
    }
    public override void Add3(PathGeometry3 geometry) => pathRecorder.Add3(geometry);
    public override void Remove3(PathGeometry3 geometry) => pathRecorder.Remove3(geometry);
    public override void SetTarget(PointSequence3 points) => pathRecorder.SetTarget(points);
    public override void SetSource(BezierSegment segment) => pathRecorder.SetSource(segment);
    public override void SetParent(BitmapTexture texture) {
        try {
            DrawBitmap(texture);
        } catch {
            // If drawing fails for any reason, one retry is made with a copy of the texture that
            // has no palette; an exception from the retry propagates.
            DrawBitmap(BitmapTexture.CloneWithoutPalette(texture));
        }
    }
    private static AffineMatrix8 CreateBaseTransform(RenderBridge target, float offsetX, float offsetY) {
        AffineMatrix8 current = target.GetTarget();
        Offset2D translation = ConvertToPoints(new Offset2D(current.GetTranslateX(), current.GetTranslateY()), target);
        float[] elements = current.ToArray();
        // Keeps the current matrix's linear part but converts its translation into points, then
        // adds the caller's offset, also converted to points.
        AffineMatrix8 transform = new AffineMatrix8(elements[0], elements[1], elements[2], elements[3], translation.GetX(), translation.GetY());
        Offset2D offset = ConvertToPoints(new Offset2D(offsetX, offsetY), target);
        transform.Translate(offset.GetX(), offset.GetY(), (MatrixOrder)0);
        return transform;
    }
    private static Offset2D ConvertToPoints(Offset2D point, RenderBridge target) {
        // The value returned by GetOpacity is used as the horizontal dpi and the value from
        // GetScale as the vertical dpi. The Display unit falls back to 100 dpi when both values
        // are at least 300, and the Document unit always uses 300.
        switch (target.GetColor()) {
        case UnitKind.Inch:
            point.SetX((float)UnitConverter3.InchesToPoints(point.GetX()));
            point.SetY((float)UnitConverter3.InchesToPoints(point.GetY()));
            break;
        case UnitKind.Millimeter:
            point.SetX((float)UnitConverter3.MillimetersToPoints(point.GetX()));
            point.SetY((float)UnitConverter3.MillimetersToPoints(point.GetY()));
            break;
        case UnitKind.Pixel:
            point.SetX((float)UnitConverter3.PixelsToPointsAtDpi((double)point.GetX(), (double)target.GetOpacity()));
            point.SetY((float)UnitConverter3.PixelsToPointsAtDpi((double)point.GetY(), (double)target.GetScale()));
            break;
        case UnitKind.Display:
            if (target.GetOpacity() >= 300f && target.GetScale() >= 300f) {
                point.SetX((float)UnitConverter3.PixelsToPointsAtDpi((double)point.GetX(), 100d));
                point.SetY((float)UnitConverter3.PixelsToPointsAtDpi((double)point.GetY(), 100d));
            } else {
                point.SetX((float)UnitConverter3.PixelsToPointsAtDpi((double)point.GetX(), (double)target.GetOpacity()));
                point.SetY((float)UnitConverter3.PixelsToPointsAtDpi((double)point.GetY(), (double)target.GetScale()));
            }
            break;
        case UnitKind.Document:
            point.SetX((float)UnitConverter3.PixelsToPointsAtDpi((double)point.GetX(), 300d));
            point.SetY((float)UnitConverter3.PixelsToPointsAtDpi((double)point.GetY(), 300d));
            break;
        case UnitKind.World:
        case UnitKind.Point:
            break;
        default:
            throw new System.InvalidOperationException(ResourceStrings2.GetString(-923561883));
        }
        // The result is multiplied by the bridge width factor on both axes, which is 1 while
        // PlayMetafile runs.
        return new Offset2D(point.GetX() * target.GetWidth(), point.GetY() * target.GetWidth());
    }
    private static Offset2D ConvertFromPoints(Offset2D point, RenderBridge target) {
        // Finds how many points one target unit spans and divides by it. For example, if one unit
        // converts to (2, 2), a point of (10, 4) becomes (5, 2).
        Offset2D unit = ConvertToPoints(new Offset2D(1f, 1f), target);
        return new Offset2D(point.GetX() / unit.GetX(), point.GetY() / unit.GetY());
    }
    private void DrawBitmap(BitmapTexture texture) {
        GraphicsState2 maskState = null;
        using (Canvas2 canvas = Canvas2.OpenStream((System.IO.Stream)new System.IO.MemoryStream(texture.GetPixelData()))) {
            Margins4 margins = texture.GetPalette();
            switch (true) {
            case var tempF5 when texture.GetMask() != null:
                maskState = new GraphicsState2();
                maskState.SetPosition(texture.GetMask().akav().ToNativeColor(), texture.GetMask().akaw().ToNativeColor());
                break;
            }
            // MeasureBounds may change the unit it is given by reference, and the updated unit is
            // passed to Blit with the bounds.
            UnitKind unit = UnitKind.Pixel;
            FloatRect sourceBounds = canvas.MeasureBounds(ref unit);
            FloatRect placement = texture.BuildPlacement();
            // The top-left, top-right and bottom-left corners of the placement rectangle define
            // the destination for the blit.
            Offset2D[] corners = new Offset2D[]{placement.GetLocation(), new Offset2D(placement.GetX() + placement.GetWidth(), placement.GetY()), new Offset2D(placement.GetX(), placement.GetY() + placement.GetHeight())};
            switch (true) {
            // Non-zero margins crop the source rectangle before it is drawn; null or all-zero
            // margins leave the full bounds.
            case var tempF7 when !Margins4.IsNullOrZero(margins):
                sourceBounds = margins.CropRectangle(sourceBounds);
                break;
            }
            bridge.Blit(canvas, corners, sourceBounds, unit, maskState);
        }
    }
    /// <summary>
    /// Each push must be undone by a PopState on the same entry. The predicates are evaluated again
    /// when popping, so an entry must give the same answers at both times or the stacks fall out of
    /// step.
    /// </summary>
    private void PushState(IHistoryEntry entry) {
        switch (true) {
        case var tempF5 when NodeTests.HasUnfinishedChild(entry):
            transformStack.Push((object)bridge.GetTarget().Clone());
            using (AffineMatrix8 transform = TransformHexConverter.ToMatrix(entry.GetCurrent())) {
                bridge.Show(transform, (MatrixOrder)0);
            }
            break;
        }
        switch (true) {
        case var tempF6 when NodeTests.HasNonZeroCount(entry):
            penStack.Push((object)bridge.GetPen().Clone());
            GridSnapVisitor clipVisitor = new GridSnapVisitor();
            entry.__n85d7affde94dbc39d11de3a6().Visit(clipVisitor);
            // The entry's sub-tree is walked by a GridSnapVisitor, and its result is passed to
            // Save together with the current pen-state copy that PopState will restore.
            bridge.Save(clipVisitor.GetResult(), (Brushes)1);
            break;
        }
    }
    private void PopState(IHistoryEntry entry) {
        switch (true) {
        // Unwinds in the reverse order of PushState: the pen state first, then the transform.
        case var tempF6 when NodeTests.HasNonZeroCount(entry):
            bridge.SetPen((StoreHandle)penStack.Pop());
            break;
        }
        switch (true) {
        case var tempF7 when NodeTests.HasUnfinishedChild(entry):
            bridge.SetTarget((AffineMatrix8)transformStack.Pop());
            break;
        }
    }
}
