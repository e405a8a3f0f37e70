/*
 * Turns a shape or shape group into a ShapeGroup of drawable items, and stores a LayoutResult3 for
 * each laid-out shape in the layout cache kept by the base class. Callers go through LayoutShape
 * or Layout. LayoutCore always lays out the whole tree under the top-level shape and then reads
 * the requested shape's result back from the cache. LayoutNode recurses: groups go to LayoutGroup,
 * which combines transforms and scales for each child, and all other shapes go to LayoutShapeNode.
 * LayoutShapeNode builds a ShapeRenderer6 and assembles fills, strokes, images, shadows, extrusion
 * and text, together with a clip contour. The renderer and currentSource fields are overwritten
 * during the walk, so most helpers act on the shape currently being laid out.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Drawing.Ole;

/// <summary>
/// Lays out shapes and shape groups into drawable groups with transformations and clipping.
/// </summary>
internal sealed class ShapeLayoutEngine : LayoutBase4
{
    /// <summary>
    /// Created lazily by GetBoundsCalculator and then reused for every bounds measurement this
    /// engine makes.
    /// </summary>
    private BoundsCalculator boundsCalculator;
    /// <summary>
    /// Replaced by PrepareRenderer for each non-group shape. Most helpers below read it, so they
    /// must run after PrepareRenderer for that shape.
    /// </summary>
    private ShapeRenderer6 renderer;
    /// <summary>
    /// The FillSource the caller asked for. LayoutNode swaps it in when the recursion reaches the
    /// same shape, so the caller's size and stroke state are the ones used and updated.
    /// </summary>
    private FillSource currentSource;
    private bool printMode;
    /// <summary>
    /// LayoutShape passes null here. With null or empty options, the text-box auto-fit in
    /// PrepareRenderer is skipped.
    /// </summary>
    private readonly IShadingOptions shadingOptions;

    internal ShapeLayoutEngine(IShadingOptions d, IWarningCallback e, IDictionary<ShapeBase, LayoutResult3> x) : base(e, x)
    {
        shadingOptions = d;
    }

    internal static ShapeGroup LayoutShape(FillSource d)
    {
        // Results are computed from the top-level shape down, so the tracker is refreshed for the
        // top-level shape and not for the requested one.
        ShapeBase shape = d.GetShape();
        Document document = shape.GetDocument();
        ShapeBase topLevel = shape.GetTopLevelShape();
        NodeLayoutTracker tracker = document.GetLayoutTracker(topLevel.HasTextBox());
        if (tracker != null)
        {
            // The previous suspended flag is saved and restored afterwards, so the tracker update
            // does not leave the document's settings changed.
            bool suspended = document.GetLayoutSettings().IsSuspended();
            document.GetLayoutSettings().SetSuspended(true);
            tracker.Update(topLevel);
            document.GetLayoutSettings().SetSuspended(suspended);
        }

        // A new engine is created for each call, but it shares the document's layout cache, so
        // results stored earlier can be returned directly.
        ShapeLayoutEngine engine = new ShapeLayoutEngine(null, document.WarningCallback, document.GetLayoutCache());
        return engine.Layout(d);
    }

    internal ShapeGroup Layout(FillSource d)
    {
        return LayoutCore(d, true);
    }

    internal ShapeGroup LayoutCore(FillSource d, bool e)
    {
        ShapeBase shape = d.GetShape();
        currentSource = d;
        // A cached result is returned at once and no layout is done.
        ShapeGroup cached = GetLayoutResult(d, false);
        if (cached != null)
        {
            return cached;
        }

        ShapeBase topLevel = shape.GetTopLevelShape();
        try
        {
            // Children get their transforms from their parents, so layout starts at the top-level
            // shape with default options. When the shape is its own top level, d itself is passed,
            // which keeps the caller's size and state.
            LayoutNode(topLevel != shape ? new FillSource(topLevel) : d, IShapeOptions.Default(), false);
        }
        catch (Exception ex)
        {
            // On any exception a warning with the exception message is raised if a callback
            // exists, and an empty group is returned. Entries already stored for shapes laid out
            // before the failure stay in the cache.
            if (WarningCallback != null)
                WarningCallback.Warning(new WarningInfo(WarningType.UnexpectedContent, WarningSource.Shapes,
                    string.Format(StringTable2.Lookup(-2076760916), ex.Message)));

            return new ShapeGroup(null);
        }

        // The recursion stored results by shape, so the requested shape's result is fetched from
        // the cache instead of being returned by LayoutNode.
        ShapeGroup result = GetLayoutResult(d, false);

        if (!e)
        {
            // With e false, the top-level shape's entry is passed to RemoveLayoutResult after the
            // result has been read; entries for child shapes are not touched here.
            RemoveLayoutResult(topLevel);
        }

        return result;
    }

    private ShapeGroup LayoutNode(FillSource d, IShapeOptions e, bool x)
    {
        // Empty shapes still get a cached empty result, so later lookups such as the one in
        // LayoutGroup find an entry for them.
        if (IsEmptyShape(d.GetShape()))
        {
            ShapeGroup empty = new ShapeGroup(null);
            SetLayoutResult(d.GetShape(), new LayoutResult3(empty));
            return empty;
        }

        if (d.GetShape() == currentSource.GetShape())
            d = currentSource;

        if (d.GetShape().ShapeType != ShapeType.Group)
            return LayoutShapeNode(d, e, x);

        return LayoutGroup(d, e, x);
    }

    /// <summary>
    /// Determines whether the given shape produces no output.
    /// </summary>
    private static bool IsEmptyShape(ShapeBase shape)
    {
        // A hidden shape is empty whatever its size.
        if (shape.Hidden)
            return true;

        // Only a shape whose width and height are both zero can count as empty; a 0 x 10 shape,
        // for example, is laid out.
        if (!(MathUtil.IsZero(shape.Width) && MathUtil.IsZero(shape.Height)))
            return false;

        // A zero-size group is empty.
        if (shape.IsGroup)
            return true;

        if (shape.HasTextFrame())
        {
            Shape s = shape as Shape;
            if (s == null)
                return false;

            // A zero-size Shape with a text frame is empty unless it fits itself to its text and
            // has wrap mode None, because only then can the text give it a size.
            return !s.TextBox.FitShapeToText || s.TextBox.TextBoxWrapMode != TextBoxWrapMode.None;
        }

        return false;
    }

    private ShapeGroup LayoutGroup(FillSource d, IShapeOptions e, bool x)
    {
        GroupShape group = (GroupShape)d.GetShape();

        // The caller's size takes priority, and the group's own bounds are used when that size is
        // empty.
        SizeF size = d.GetSize().IsEmpty ? group.GetBoundsSize() : d.GetSize();
        // If either side is almost zero, both sides are raised to at least 1, so (0, 50) becomes
        // (1, 50). This keeps the scaled transforms and child scales from collapsing to zero.
        if (MathUtil.IsAlmostZero(size.Width) || MathUtil.IsAlmostZero(size.Height))
            size = new SizeF(Math.Max(size.Width, 1f), Math.Max(size.Height, 1f));

        // Children map group coordinates into the group's size first and then through the parent's
        // transform, which is appended.
        TransformMatrix childTransform = ShapeTransformer.CreateScaledTransform(group, size, false);
        childTransform.Multiply(e.GetTransform(), MatrixOrder.Append);
        ShapeTransformer.CreateScaledTransform(group, size, true).Multiply(e.GetTransform(), MatrixOrder.Append);

        SizeF scale = ShapeTransformer.GetRotatedSize(group, e.GetScaleX(), e.GetScaleY());
        // Each axis scale is group size over coordinate extent, times the parent scale adjusted
        // for rotation. A group 200 wide with a coordinate width of 1000 under a parent scale of 1
        // gives 0.2.
        float scaleX = (float)(size.Width / group.GetCoordWidth()) * scale.Width;
        float scaleY = (float)(size.Height / group.GetCoordHeight()) * scale.Height;
        // Rotation accumulates down the tree, so each child receives its group's rotation added to
        // all of its ancestors' rotations.
        float rotation = (float)(group.Rotation + e.GetRotation());

        bool clip = d.IsClipped();
        // A group renders its own clip when the caller asked for it or when the group itself is
        // clipped.
        bool selfRender = x || d.IsClipped();

        ContourList contours = new ContourList();
        ShapeGroup result = new ShapeGroup(null);
        PointF[] clipPoints = GetGroupClipPoints(group, size, clip, rotation);

        foreach (Node child in group.GetChildNodes(NodeType.Any, false))
        {
            FillSource childSource = new FillSource((ShapeBase)child);
            // A child builds its own clip geometry only when this group has no path clip but still
            // needs a clip, because then the children's contours are merged.
            ShapeGroup childGroup = LayoutNode(childSource, new IShapeOptions(childTransform, scaleX, scaleY, rotation), clipPoints == null && selfRender);

            // With exactly one stroked child, the group's source takes that child's stroke flag,
            // state and width. Otherwise the group's source is updated with false.
            d.Update(childSource.IsStroked() && group.Count == 1);
            if (d.IsStroked())
            {
                d.Update(childSource.GetStrokeState());
                d.SetStrokeWidth(childSource.GetStrokeWidth());
            }

            // Every child has stored a result by now, including empty ones. Each contour is moved
            // by that child's own result transform before it is merged.
            ShapeGroup childResult = GetLayoutResult(childSource, false);
            Contour2 contour = childSource.GetClipContour();
            if (contour != null && selfRender)
            {
                contour.ApplyTransform(childResult.GetTransform());
                contours.Add(contour);
            }

            result.Add(childGroup);
        }

        LayoutResult3 layoutResult = ShapeBoundsLayout.Create(result, d);
        // The group's clip comes from the path clip if there is one. Otherwise it is the merged
        // child contours when self-rendering, and null if neither applies.
        layoutResult.SetClip(clipPoints != null ? new Contour2(clipPoints) : selfRender ? PolygonClipper.MergePolygons(contours) : null);
        SetLayoutResult(d.GetShape(), layoutResult);
        return result;
    }

    private static PointF[] GetGroupClipPoints(GroupShape group, SizeF size, bool clip, float rotation)
    {
        // Path points exist only for clipped groups; an unclipped group gets null, so LayoutGroup
        // falls back to merging child contours.
        PointF[] points = clip ? group.GetPathPoints() : null;

        if (points != null)
        {
            TransformMatrix matrix = new TransformMatrix();
            // Path points use a 21600-unit space on each axis and are scaled to the group size. A
            // width of 216 gives a factor of 0.01.
            matrix.Scale(size.Width / 21600f, size.Height / 21600f, MatrixOrder.Append);
            // The rotation is applied around the center of the scaled size, after the scaling.
            matrix.RotateAt(rotation, new PointF(size.Width / 2f, size.Height / 2f), MatrixOrder.Append);
            matrix.TransformPoints(points);
        }
        return points;
    }

    private ShapeGroup LayoutShapeNode(FillSource d, IShapeOptions e, bool x)
    {
        Shape shape = (Shape)d.GetShape();

        // The stroke flag and width are recorded on the source, so an enclosing group can copy
        // them through LayoutGroup.
        if (shape.Stroked)
        {
            d.Update(shape.Stroked);
            d.SetStrokeWidth(shape.Stroke.GetLineWidth());
            d.Update((float)d.GetLineWidth());
        }

        WarnUnsupportedEffects(shape);
        // Warnings are raised first. Everything after this line reads the renderer that
        // PrepareRenderer creates.
        PrepareRenderer(d, e);

        if (ImageHelper.IsPicture(shape))
        {
            // A stroked picture gets a frame drawn from its stroke weight; otherwise the image
            // data's own borders are drawn.
            if (shape.Stroked)
                DrawStrokeFrame();
            else
                DrawImageBorders();
            AddOutline(shape);
        }
        else
        {
            PathSegment3[] segments = renderer.GetMetrics().GetSegments();
            // A non-picture with no path segments gets an empty cached result and skips fills,
            // text and clipping.
            if (segments == null)
            {
                LayoutResult3 emptyResult = ShapeBoundsLayout.Create(new ShapeGroup(null), d);
                SetLayoutResult(d.GetShape(), emptyResult);
                return emptyResult.GetGroup();
            }

            if (renderer.GetMetrics().GetGuides() != null && renderer.GetMetrics().GetGuides().Length != 0)
            {
                // The index is passed by ref, so each segment's conversion continues from the
                // position the previous one reached.
                int index = 0;
                PathSegmentConverter converter = new PathSegmentConverter(renderer);
                for (int i = 0; i < segments.Length; i++)
                {
                    converter.ConvertSegment(segments[i], ref index);
                }
            }
        }

        ShapeGroup group = new ShapeGroup(null);
        PointF offset = renderer.GetLayout().GetTranslationOffset();
        // The shape group starts with a plain translation to the renderer's offset; rotation and
        // scale stay inside the renderer's layout.
        group.SetTransform(new TransformMatrix(1f, 0f, 0f, 1f, offset.X, offset.Y));

        if (renderer.GetShape().IsWordArt)
            group = ApplyWordArt(group);

        if (shape.Filled)
        {
            FillPaint fill = new FillPaint(renderer.GetWarningCallback());
            // The fill is applied to the render context before BuildContent, so the wrappers
            // collected there already see it.
            renderer.SetRenderContext(fill.Apply(renderer.GetRenderContext(), shape.ShapeType));
        }

        // BuildContent fills the group and returns the clip contour. The clip is then stored with
        // the result on the shape.
        Contour2 clip = BuildContent(d, e, group, x);
        LayoutResult3 result = ShapeBoundsLayout.Create(group, d);
        result.SetClip(clip);
        SetLayoutResult(d.GetShape(), result);
        return group;
    }

    private void PrepareRenderer(FillSource d, IShapeOptions e)
    {
        Shape shape = (Shape)d.GetShape();

        // A horizontal rule gets its size from the available width; any other shape keeps the
        // source's own size.
        d.Update(GetHorizontalRuleSize(d, shape));
        renderer = new ShapeRenderer6(d, e, WarningCallback);

        // Auto-fit is considered only when the shape is unrotated or top-level, has a text box,
        // and non-empty shading options were supplied.
        if ((MathUtil.IsZero(shape.Rotation) || shape.IsTopLevel) && shape.HasTextBox() && shadingOptions != null && !shadingOptions.IsEmpty())
        {
            bool noWrap = TextBoxLayout.IsTextBoxNoWrap(shape, shadingOptions);
            bool wrapping = TextBoxLayout.HasWrapping(shape, shadingOptions);

            if (wrapping || noWrap)
            {
                // The first renderer measures the text inside GetAutoFitSize, and a second
                // renderer is then built with the fitted size. No-wrap boxes fit their width to
                // the text and wrapping boxes fit their height.
                d.Update(GetAutoFitSize(d, shape, noWrap, wrapping));
                renderer = new ShapeRenderer6(d, e, WarningCallback);
            }
        }

        // Applied to whichever renderer is final, so a rebuilt renderer also gets the print mode.
        renderer.SetEditable(printMode);
    }

    private SizeF GetAutoFitSize(FillSource d, Shape s, bool fitWidth, bool fitHeight)
    {
        SizeF size = TextBoxLayout.MeasureSize(shadingOptions, renderer);
        size = ShapeTransformer.GetRotatedSize(s, size);

        // Fit width and fit height trade places when exactly one of two things holds: the text is
        // not horizontal, or the shape is turned a quarter. Vertical text on an unrotated shape
        // swaps, and vertical text on a quarter-turned shape does not.
        if (!ShapeLayoutCalculator.IsHorizontalText(s) ^ ShapeTransformer.IsQuarterTurned((float)s.Rotation))
        {
            bool swap = fitWidth;
            fitWidth = fitHeight;
            fitHeight = swap;
        }

        // A dimension that is not fitted keeps the shape's bounds size.
        float width = fitWidth ? size.Width : d.GetShape().GetBoundsSize().Width;
        float height = fitHeight ? size.Height : d.GetShape().GetBoundsSize().Height;
        return new SizeF(width, height);
    }

    /// <summary>
    /// Calculates the size of a horizontal rule shape.
    /// </summary>
    private static SizeF GetHorizontalRuleSize(FillSource d, Shape s)
    {
        if (s.GetHorizontalRuleFormat() != null && s.GetHorizontalRuleFormat().IsActive())
        {
            // Without a positive width percent, the rule keeps its own width capped at the
            // available width, so 500 with 400 available gives 400.
            if (!(s.GetHorizontalRuleFormat().GetWidthPercent() > 0d))
                return new SizeF(s.Width > d.GetAvailableWidth() ? d.GetAvailableWidth() : (float)s.Width, (float)s.Height);

            // With a percent, the width is that share of the available width, so 50 percent of 400
            // gives 200. The height is the shape's height in both cases.
            return new SizeF((float)s.GetHorizontalRuleFormat().GetWidthPercent() * 0.01f * d.GetAvailableWidth(), (float)s.Height);
        }

        return d.GetSize();
    }

    private ShapeGroup ApplyWordArt(ShapeGroup group)
    {
        ShapeGroup wordArt = WordArtBuilder.Build(renderer);
        renderer.SetRenderContext(wordArt);
        return group;
    }

    private static void ApplyExtrusion(Shape s, ShapeGroup group)
    {
        if (s.GetExtrusionKind() != ChoiceSetNineteen.None)
        {
            GeometryTransform2 transform = GeometryFactory3.Create(FormatHelper2.GetExtrusion(s), s.GetExtrusionKind());
            // The extrusion is applied with the group's transform cleared, so it works in local
            // coordinates. The transform is restored afterwards, and the extruded result becomes
            // the group's only child.
            TransformMatrix saved = group.GetTransform().Clone();
            group.SetTransform(null);
            ShapeGroup extruded = transform.Apply(group);
            group.Clear();
            group.SetTransform(saved);
            group.Add(extruded);
        }
    }

    private ICollection<DrawingShape> GetItems(ShapeGroup group)
    {
        ShapeItemsProvider provider = new ShapeItemsProvider(renderer.GetShape());
        return provider.GetItems(group, true);
    }

    private void WarnUnsupportedEffects(Shape s)
    {
        // Nothing is checked without a callback.
        if (WarningCallback == null)
            return;

        if (s.ShadowEnabled)
            WarningCallback.Warning(new WarningInfo(WarningType.MinorFormattingLoss, WarningSource.Shapes, StringTable2.Lookup(-2076760846)));

        // Extrusion is reported only when its kind is None, the case in which ApplyExtrusion does
        // nothing.
        if (s.ExtrusionEnabled && s.GetExtrusionKind() == ChoiceSetNineteen.None)
            WarningCallback.Warning(new WarningInfo(WarningType.MinorFormattingLoss, WarningSource.Shapes, StringTable2.Lookup(-2076760315)));
    }

    private Contour2 BuildContent(FillSource d, IShapeOptions e, ShapeGroup group, bool selfRender)
    {
        Shape shape = (Shape)d.GetShape();
        PointF[] wrapPoints = GetWrapPoints(shape);
        // Wrap points take precedence for clipping, so a geometry builder is made only when there
        // are none and a clip is needed, either for self-rendering or because the source is
        // clipped.
        ShapeGeometryBuilder builder = wrapPoints == null ? (selfRender || d.IsClipped() ? new ShapeGeometryBuilder(WarningCallback) : null) : null;

        if (renderer.GetRenderContext() != null)
        {
            // Horizontal rule items are placed in a nested group that carries the alignment
            // translation.
            if (shape.GetHorizontalRuleFormat() != null && shape.GetHorizontalRuleFormat().IsActive())
                group = WrapHorizontalRule(d, shape, group);

            BuildShapeItems(shape, builder, e, group);
        }

        // The painter is reset before the text is laid out with the same renderer.
        renderer.ResetPainter();

        ShapeGroup textGroup = TextBoxLayout.Compute(shadingOptions, renderer);
        if (textGroup != null)
        {
            // Text geometry is recorded before the text group is added after the shape items.
            UpdateTextGeometry(renderer, builder, textGroup, TextBoxLayout.ComputeTextMargins(renderer));
            group.Add(textGroup);
        }

        // Hyperlink data is attached only to shapes whose parent is a group shape and whose HRef
        // is valid. The link area runs from the origin to the renderer's size.
        if (shape.ParentNode != null && shape.ParentNode.NodeType == NodeType.GroupShape && StringHelper.IsValid(shape.HRef))
        {
            RectangleF area = new RectangleF(PointF.Empty, renderer.GetMetrics().GetSize());
            group.SetDisplayInfo(new HyperlinkData(area, shape.HRef, shape.Target, shape.ScreenTip));
        }

        return GetClipContour(d, wrapPoints, builder);
    }

    private void UpdateTextGeometry(ShapeRenderer6 r, ShapeGeometryBuilder builder, ShapeGroup textGroup, Offset2D margins)
    {
        // Text sets the clip rectangle only when fills, strokes and images added nothing to the
        // builder.
        if (builder != null && !builder.HasContent())
        {
            RectangleF bounds = GetBoundsCalculator().GetBounds(textGroup);
            SizeF frameSize = r.GetMetrics().GetFrameSize();
            // The text bounds are widened to the frame width minus both margins. A frame 100 wide
            // with margins of 5 and 5 makes text 60 wide into 90.
            float width = frameSize.Width - margins.GetVertical() - margins.GetHorizontal();
            if (bounds.Width < width)
                bounds = new RectangleF(bounds.X, bounds.Y, width, bounds.Height);

            builder.SetRectangle(bounds);
        }
    }

    private static ShapeGroup WrapHorizontalRule(FillSource d, Shape s, ShapeGroup group)
    {
        ShapeGroup inner = new ShapeGroup(null);
        // The inner group is added to the outer one first and is then returned, so later items go
        // inside the aligned group.
        group.Add(inner);
        group = inner;
        AlignHorizontalRule(s.GetHorizontalRuleFormat().GetAlignment(), d.GetSize().Width, d.GetAvailableWidth(), inner);
        return group;
    }

    private void BuildShapeItems(Shape s, ShapeGeometryBuilder builder, IShapeOptions options, ShapeGroup group)
    {
        List<ShapeWrapper2> wrappers = CollectWrappers(s);
        List<DrawingShape> items = new List<DrawingShape>();
        foreach (ShapeWrapper2 wrapper in wrappers)
        {
            List<DrawingShape> list = wrapper.BuildShapeList();
            if (list != null)
                items.AddRange(list);
        }

        // The image is built before the branch, so builder side effects from BuildImage happen
        // even on the extrusion path, where the image is not added.
        ShapeGroup image = BuildImage(s, options, builder);

        // Extrusion takes precedence over shadow, and shadow takes precedence over the plain path.
        if (s.ExtrusionEnabled)
        {
            AddExtrudedItems(s, group, items);
            return;
        }

        if (s.ShadowEnabled)
        {
            AddShadowedItems(s, group, items, image);
            return;
        }

        AddPlainItems(builder, group, items, image);
    }

    private static void AddExtrudedItems(Shape s, ShapeGroup group, ICollection<DrawingShape> items)
    {
        group.AddRange(items);
        ApplyExtrusion(s, group);
    }

    private void AddShadowedItems(Shape s, ShapeGroup group, List<DrawingShape> items, ShapeGroup image)
    {
        // The compensation transform is computed only when there are items. A transform set
        // earlier on the renderer's layout is still applied below.
        if (items.Count != 0)
        {
            ShapeGroup content = new ShapeGroup(null);
            content.AddRange(items);
            renderer.GetLayout().SetCustomTransform(CreateShadowCompensation(content, s));
        }

        foreach (DrawingShape item in items)
        {
            if (renderer.GetLayout().GetCustomTransform() != null)
                item.Transform(renderer.GetLayout().GetCustomTransform());

            group.Add(item);
        }

        // The shadow group takes the items that GetItems returns for the whole group and a copy of
        // the group's transform. It is inserted at index 0, ahead of the content.
        ShapeGroup shadow = new ShapeGroup(null);
        foreach (DrawingShape item in GetItems(group))
        {
            shadow.Add(item);
        }

        if (group.GetTransform() != null)
            shadow.SetTransform(group.GetTransform().Copy());

        group.Insert(0, shadow);

        // The image group is added at the end, and its items are then inserted one by one from
        // index 0, so they come before the shadow group in their original order.
        if (image != null)
        {
            group.Add(image);
            ICollection<DrawingShape> imageItems = GetItems(image);
            int index = 0;
            foreach (DrawingShape item in imageItems)
            {
                group.Insert(index, item);
                index++;
            }
        }
    }

    private void AddPlainItems(ShapeGeometryBuilder builder, ShapeGroup group, List<DrawingShape> items, ShapeGroup image)
    {
        // Fills go first, then the image, then strokes, so strokes come after the image in group
        // order. One copier is shared by both passes.
        ObjectCopier copier = new ObjectCopier();
        AddFills(group, items, copier, builder);
        if (image != null)
            group.Add(image);

        AddStrokes(group, items, copier, builder);
    }

    /// <summary>
    /// Builds a transform which scales the shadowed content back into the shape bounds.
    /// </summary>
    private TransformMatrix CreateShadowCompensation(ShapeGroup group, Shape s)
    {
        TransformMatrix matrix = new TransformMatrix();
        // The group's bounds act as the reference box, and every item's bounds are merged into a
        // wider box around it.
        RectangleF bounds = GetBoundsCalculator().GetBounds(group);

        List<DrawingShape> items = new List<DrawingShape>();
        items.AddRange(GetItems(group));
        // group is not null here, so the same items are added a second time; the min and max
        // results do not change.
        if (group != null)
            items.AddRange(GetItems(group));

        float left = bounds.Left;
        float top = bounds.Top;
        float right = bounds.Right;
        float bottom = bounds.Bottom;
        foreach (DrawingShape item in items)
        {
            RectangleF itemBounds = GetBoundsCalculator().GetBounds(item);
            left = Math.Min(itemBounds.Left, left);
            top = Math.Min(itemBounds.Top, top);
            right = Math.Max(itemBounds.Right, right);
            bottom = Math.Max(itemBounds.Bottom, bottom);
        }

        // Each extent is how far the items reach past the reference bounds on that side.
        float leftExtent = bounds.Left - left;
        float topExtent = bounds.Top - top;
        float rightExtent = right - bounds.Right;
        float bottomExtent = bottom - bounds.Bottom;

        float scaleX = 1f;
        float scaleY = 1f;
        float extraWidth = 0f;
        float extraHeight = 0f;

        // The offsets are truncated to int, so an offset of 0.5 counts as zero and gives no
        // compensation on that axis.
        if (s.GetShadowOffsetX() != null && (int)s.GetShadowOffsetX() != 0)
        {
            extraWidth = leftExtent + rightExtent;
            // The scale shrinks by the overhang, so a width of 100 with 10 of overhang on the
            // right gives scaleX 0.9.
            scaleX -= (leftExtent + rightExtent) / bounds.Width;
        }

        // Vertical compensation is also skipped when the shape has a fixed height.
        if (!s.HasFixedHeight() && s.GetShadowOffsetY() != null && (int)s.GetShadowOffsetY() != 0)
        {
            extraHeight = topExtent + bottomExtent;
            scaleY -= (topExtent + bottomExtent) / bounds.Height;
        }

        float originX = GetScaleOrigin(extraWidth, bounds.Width, rightExtent, leftExtent);
        float originY = GetScaleOrigin(extraHeight, bounds.Height, bottomExtent, topExtent);

        // The translate, scale, translate sequence scales about the point (originX, originY).
        matrix.Translate(-originX, -originY, MatrixOrder.Append);
        matrix.Scale(scaleX, scaleY, MatrixOrder.Append);
        matrix.Translate(originX, originY, MatrixOrder.Append);
        return matrix;
    }

    private static float GetScaleOrigin(float extra, float size, float after, float before)
    {
        // The origin is weighted toward the side with less overhang. Size 100, extra 10, after 10,
        // before 0 gives 50 - 50 * 1 = 0, so the left edge stays fixed.
        if (!MathUtil.IsAlmostZero(extra))
            return size / 2f - size / 2f * ((after - before) / extra);

        // With no overhang on this axis, the center is used.
        return size / 2f;
    }

    private List<ShapeWrapper2> CollectWrappers(Shape s)
    {
        // The dash style comes from the renderer's shape, while the extrusion and shadow flags
        // come from s. The last flag is true only for parallel extrusion.
        CollectOptions options = new CollectOptions(renderer.GetShape().Stroke.GetDashStyle(), s.ExtrusionEnabled, s.ShadowEnabled,
            s.ExtrusionEnabled && s.GetExtrusionKind() == ChoiceSetNineteen.Parallel);

        List<ShapeWrapper2> wrappers = new List<ShapeWrapper2>();
        for (int i = 0; i < renderer.GetRenderContext().Count(); i++)
        {
            // Entries in the render context that are not DrawingShape are skipped.
            DrawingShape item = renderer.GetRenderContext()[i] as DrawingShape;
            if (item == null)
                continue;

            if (item.GetStroke() != null || item.GetFill() != null)
            {
                GradientSource gradient = item.GetFill() as GradientSource;
                // A gradient fill gets the item's bounds reset when the shape is rotated and is
                // not a line, word art or image.
                if (gradient != null && !MathUtil.IsZero(renderer.GetShape().Rotation) && !renderer.GetShape().IsLine() &&
                    !renderer.GetShape().IsWordArt && !renderer.GetShape().IsImage)
                {
                    gradient.SetBounds(GetBoundsCalculator().GetBounds(item));
                }

                // One wrapper is made for each item that has a stroke or a fill; items with
                // neither are dropped.
                wrappers.Add(StrokeFactory.Create(item, options));
            }
        }

        return wrappers;
    }

    private PointF[] GetWrapPoints(Shape s)
    {
        PointF[] points = null;
        if (s.GetPathPoints() != null)
        {
            points = s.GetPathPoints();
            // The path points are transformed in place through the renderer's layout, which takes
            // the shape's flips into account.
            renderer.GetLayout().TransformPoints(points, PointArrayUtil.FromPoints(points, s.GetFlipX(), s.GetFlipY()), false);
            // A single empty point counts as no wrap points, so the builder path is used instead.
            if (points.Length == 1 && points[0].IsEmpty)
                return null;
        }

        return points;
    }

    /// <summary>
    /// Sets up the horizontal rule alignment transformation.
    /// </summary>
    private static void AlignHorizontalRule(HorizontalRuleAlignment alignment, float width, float availableWidth, ShapeGroup group)
    {
        // An identity transform is created when none exists, so the translation has something to
        // append to.
        if (group.GetTransform() == null)
            group.SetTransform(new TransformMatrix());

        switch (alignment)
        {
            case HorizontalRuleAlignment.Center:
                // The rule is centred in the space left over, so width 200 in 400 available moves
                // it by 100; Right moves it by the full 200, and other alignments add no
                // translation.
                group.GetTransform().Translate((availableWidth - width) * 0.5f, 0f, MatrixOrder.Append);
                return;
            case HorizontalRuleAlignment.Right:
                group.GetTransform().Translate(availableWidth - width, 0f, MatrixOrder.Append);
                return;
        }
    }

    private void AddFills(ShapeGroup group, List<DrawingShape> items, ObjectCopier copier, ShapeGeometryBuilder builder)
    {
        foreach (DrawingShape item in items)
        {
            if (item.GetFill() == null)
                continue;

            BitmapImage bitmap = item.GetFill() as BitmapImage;
            // A bitmap fill whose image differs from the item's own image is stretched to cover
            // the item.
            if (bitmap != null && bitmap.GetImage() != item.GetImage())
            {
                RectangleF imageBounds = BoundsMeasurer.Measure(bitmap.GetImage());
                RectangleF itemBounds = GetBoundsCalculator().GetBounds(item);
                float scaleX = itemBounds.Width / imageBounds.Width;
                float scaleY = itemBounds.Height / imageBounds.Height;
                // The scale is never below 1, so a fill is enlarged but not shrunk. An item 200
                // wide with an image 100 wide gives 2, and an item 50 wide gives 1.
                scaleX = scaleX > 1f ? scaleX : 1f;
                scaleY = scaleY > 1f ? scaleY : 1f;
                // The scale is prepended, so it acts before the bitmap's existing transform.
                bitmap.GetTransform().Scale(scaleX, scaleY, MatrixOrder.Prepend);
            }

            DrawingShape copy = copier.CopyWithOptions(item, false, true);
            group.Add(copy);
            if (builder != null)
                builder.SetPathItem(copy);
        }
    }

    private ShapeGroup BuildImage(Shape s, IShapeOptions options, ShapeGeometryBuilder builder)
    {
        // A Forms 2 OLE control without an image is drawn by its own painter. The builder takes
        // the shape bounds as the clip, and the method returns early.
        if (!s.HasImage && s.HasOleObject() && s.OleFormat.OleControl is Forms2OleControl)
        {
            if (builder != null)
                builder.SetRectangle(s.Bounds);

            return FormControlRenderer.CreatePainter(s.Document, (Forms2OleControl)s.OleFormat.OleControl);
        }

        // An image fill is turned into a cloned image shape, so the same image path below handles
        // it.
        if (ImageHelper.IsImageFill(s))
            s = ConvertFillToImage(s);

        ShapeGroup group = null;
        if (s.HasImage)
        {
            group = new ShapeGroup(null);
            group.SetTransform(ShapeTransformer.CreateShapeTransform(s, options));
            ImageData imageData = s.ImageData;
            // A signature line's image takes the place of the image data's bytes.
            byte[] bytes = HasSignatureLine(s) ? GetSignatureLineImage(s) : imageData.ToByteArray();
            Border3 image = new Border3(PointF.Empty, renderer.GetMetrics().GetFrameSize(), bytes, imageData.GetImageType());
            AddImageEffects(s, image);
            ApplyFilters(image, renderer.GetWarningCallback());
            group.Add(image);
            if (builder != null)
                builder.SetImage(bytes, group.GetTransform().TransformRect(image.GetBounds()));
        }

        // Null when the shape has no image, so callers skip adding one.
        return group;
    }

    private static bool HasSignatureLine(Shape s)
    {
        return s.SignatureLine != null;
    }

    private static byte[] GetSignatureLineImage(Shape s)
    {
        if (s.SignatureLine == null)
            return null;

        return s.SignatureLine.GetImageBytes();
    }

    private static void AddImageEffects(Shape s, Border3 image)
    {
        ICollection<BinaryWriterBase> effects = image.GetEffectList();
        ImageData imageData = s.ImageData;

        // Effects are added in this order: chroma key, bi-level, brightness and contrast,
        // grayscale, recolor.
        ColorRange chromaKey = GetChromaKeyRange(imageData);
        if (chromaKey != null)
            effects.Add(new ImageCropEffect(chromaKey));

        if (imageData.BiLevel)
            effects.Add(new BiLevelEffect());

        if (!ContrastHelper.IsDefaultBrightness((float)imageData.Brightness) || !ContrastHelper.IsDefaultContrast((float)imageData.Contrast))
            effects.Add(new BrightnessContrastEffect((float)imageData.Contrast, (float)imageData.Brightness));

        // Grayscale is skipped when bi-level is on.
        if (!imageData.BiLevel && imageData.GrayScale)
            effects.Add(new DefaultOptionsVisitor());

        if (s.GetRecolor() != ColorValue2.Empty)
            effects.Add(new ReferenceRewriter2(s.GetRecolor()));
    }

    private static void ApplyFilters(Border3 image, IWarningCallback callback)
    {
        // Filters are not run on JPEG images.
        if (ImageCodecHelper.IsJpegFormat(image.GetImageFormat()))
            return;

        if (image.GetFilters() == null || image.GetFilters().Count == 0)
            return;

        FilterRunner.Run(image, image.GetFilters(), new WarningCallbackAdapter(callback));
        // Filters are reset after they run, so they are not applied a second time.
        image.ResetFilters();
    }

    private static ColorRange GetChromaKeyRange(ImageData imageData)
    {
        // Null means no chroma key, and AddImageEffects then adds no crop effect.
        if (!imageData.HasChromaKey())
            return null;

        return new ColorRange(imageData.GetChromaKey(), 10);
    }

    private void AddStrokes(ShapeGroup group, List<DrawingShape> items, ObjectCopier copier, ShapeGeometryBuilder builder)
    {
        bool textPathOn = renderer.GetShape().TextPath.On;
        // With a text path, the stroke bounds are merged into one rectangle for the builder
        // instead of being added item by item. The merge starts from an empty rectangle at the
        // origin, so the result includes (0, 0).
        RectangleF bounds = default(RectangleF);

        foreach (DrawingShape item in items)
        {
            if (item.GetStroke() == null)
                continue;

            if (builder != null)
            {
                if (textPathOn)
                    bounds = RectangleF.Union(bounds, GetBoundsCalculator().GetBounds(item));
                else
                    builder.AddPathItem(item);
            }

            // Strokes are copied with the opposite options to fills, and every stroked item is
            // added whether or not a builder exists.
            group.Add(copier.CopyWithOptions(item, true, false));
        }

        if (textPathOn && builder != null)
            builder.SetRectangle(bounds);
    }

    private static Contour2 GetClipContour(FillSource d, PointF[] wrapPoints, ShapeGeometryBuilder builder)
    {
        // Wrap points give a closed contour and take precedence over the builder.
        if (wrapPoints != null)
            return new Contour2(wrapPoints, true);

        if (builder != null)
        {
            SizeF size = d.GetSize();
            // An empty source size falls back to the shape's size in points; otherwise the
            // source's fallback size is used.
            SizeF effectiveSize = size.IsEmpty ? d.GetShape().SizeInPoints : d.GetFallbackSize();
            // When the builder recorded no geometry, a rectangle of the effective size is used as
            // the clip.
            if (builder.GetGeometry().GetPointCount() == 0)
                return new Contour2(effectiveSize.Width, effectiveSize.Height);

            return builder.GetGeometry();
        }

        // Null when neither wrap points nor a builder exist, so the shape has no clip.
        return null;
    }

    private void AddOutline(Shape s)
    {
        // Without renderer geometry there is no stroke for the outline, so none is added.
        if (renderer.GetGeometry() == null)
            return;

        PointF[] bounds = new PointF[]
        {
            PointF.Empty,
            new PointF((float)s.GetCoordWidth(), 0f),
            new PointF((float)s.GetCoordWidth(), (float)s.GetCoordHeight()),
            new PointF(0f, (float)s.GetCoordHeight()),
        };

        // The coordinate-space corners go through the renderer's layout, flips included, just as
        // the wrap points do.
        renderer.GetLayout().TransformPoints(bounds, PointArrayUtil.FromPoints(bounds, s.GetFlipX(), s.GetFlipY()), false);

        DrawingShape outline = DrawingShape.Create(bounds, false, true);
        outline.SetStroke(renderer.GetGeometry());
        renderer.GetRenderContext().Add(outline);
    }

    private void DrawStrokeFrame()
    {
        PointF scale = renderer.GetLayout().GetScaleFactor();
        // The stroke weight is divided by the layout scale to give coordinate units. A weight of 2
        // at scale 0.1 gives 20.
        float strokeX = (float)renderer.GetShape().StrokeWeight / scale.X;
        float strokeY = (float)renderer.GetShape().StrokeWeight / scale.Y;
        Size size = renderer.GetShape().GetCoordSize();

        // The frame extends half a stroke past each edge, so with a coordinate width of 1000 and a
        // stroke of 20 it runs from -10 to 1010.
        float left = -strokeX * 0.5f;
        float right = size.Width + strokeX * 0.5f;
        float top = -strokeY * 0.5f;
        float bottom = size.Height + strokeY * 0.5f;

        PointF topLeft = TransformPoint(new PointF(left, top));
        PointF topRight = TransformPoint(new PointF(right, top));
        PointF bottomRight = TransformPoint(new PointF(right, bottom));
        PointF bottomLeft = TransformPoint(new PointF(left, bottom));

        LineDrawingHelper.DrawPolyline(renderer, new PointF[] { topLeft, topRight, bottomRight, bottomLeft });
    }

    private void DrawImageBorders()
    {
        BorderCollection borders = renderer.GetShape().ImageData.Borders;
        Border top = borders[BorderType.Top];
        Border left = borders[BorderType.Left];
        Border right = borders[BorderType.Right];
        Border bottom = borders[BorderType.Bottom];

        PointF scale = renderer.GetLayout().GetScaleFactor();
        // Each border extends outward by its full line width, converted to coordinate units with
        // that axis's scale.
        float topWidth = top.GetLineWidth() / scale.Y;
        float bottomWidth = bottom.GetLineWidth() / scale.Y;
        float leftWidth = left.GetLineWidth() / scale.X;
        float rightWidth = right.GetLineWidth() / scale.X;

        PointF topLeft = TransformPoint(new PointF(-leftWidth, -topWidth));
        PointF bottomRight = TransformPoint(new PointF(renderer.GetShape().GetCoordWidth() + rightWidth, renderer.GetShape().GetCoordHeight() + bottomWidth));
        // The border area is built from two opposite corners after transformation.
        RectangleF area = new RectangleF(topLeft, new SizeF(bottomRight.X - topLeft.X, bottomRight.Y - topLeft.Y));

        BorderPainter painter = new BorderPainter(BorderMode.Image);
        painter.Reset();
        painter.SetBorders(area, left, right, top, bottom);
        painter.Render(renderer.GetRenderContext());
    }

    /// <summary>
    /// Creates an image shape from a shape whose fill is an image.
    /// </summary>
    private static Shape ConvertFillToImage(Shape s)
    {
        Shape original = s;
        // The clone is modified, so the original shape stays unchanged.
        s = (Shape)original.Clone(false);
        s.GetAttributes().SetAttr(4155, ShapeType.Image);
        s.ImageData.ImageBytes = original.Fill.ImageBytes;
        // The fill is hidden and the stroke switched off, so the clone is drawn only as a picture.
        s.Fill.Visible = false;
        s.Stroke.On = false;
        return s;
    }

    private PointF TransformPoint(PointF point)
    {
        // The current renderer's shape supplies the flips, so this helper depends on
        // PrepareRenderer having run for that shape.
        int flipX = renderer.GetShape().GetFlipX();
        int flipY = renderer.GetShape().GetFlipY();
        return renderer.GetLayout().TransformPoint(point, OverflowState.FromPoint(point, flipX, flipY), false);
    }

    internal void SetPrintMode(bool value)
    {
        printMode = value;
    }

    internal bool GetPrintMode()
    {
        return printMode;
    }

    private BoundsCalculator GetBoundsCalculator()
    {
        if (boundsCalculator == null)
            boundsCalculator = new BoundsCalculator();

        return boundsCalculator;
    }
}
