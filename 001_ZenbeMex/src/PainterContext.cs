/*
 * Builds drawing output for a rendering engine and parses the values that feed it.
 * GraphicsRecorder and ShapeBuilder turn drawing calls into shape nodes appended to a current
 * container, and both keep a stack so that nested groups can be entered and left. ColorParser,
 * BorderSpec and ComponentPair convert text or value lists into color, border and key/value
 * objects. FieldUpdateHandlers runs a chain of field handlers in order. The remaining types
 * collect values, create placeholder images, hold a static image provider, or store float arrays
 * under keys built from a name and a suffix.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using ZenbeMex;
using ZenbeMex.Fields;

/// <summary>
/// Encapsulates state within the rendering engine.
/// </summary>
internal sealed class GraphicsRecorder
{
    internal GraphicsRecorder(CompositeNode4 parent, LayoutOptions2 options)
    {
        mParent = parent;
        mOptions = options;
        mContainerStack = new Stack<CompositeNode4>();
    }

    /// <summary>
    /// The new container is attached as a child of the current parent before it becomes the parent,
    /// so the nesting of calls is reproduced in the node tree.
    /// </summary>
    internal void PushContainer(CompositeNode4 container)
    {
        mContainerStack.Push(mParent);
        mParent.AppendChild(container);
        mParent = container;
    }

    internal GroupShape4 BeginGroup(PointF pos, string groupName)
    {
        return this.BeginNamedGroup(pos, false, groupName);
    }

    /// <summary>
    /// The group is positioned by a pure translation to pos and then pushed, so later AddChild
    /// calls land inside it until PopContainer is called.
    /// </summary>
    internal GroupShape4 BeginNamedGroup(PointF pos, bool ignoresTransforms, string groupName)
    {
        GroupShape4 group = new GroupShape4(groupName);
        group.Transform(CreateTranslation(pos));
        group.SetIgnoresTransforms(ignoresTransforms);

        this.PushContainer(group);
        return group;
    }

    internal CompositeNode6 AddNode(NodeFlags flags)
    {
        CompositeNode6 node = new CompositeNode6(flags);
        this.PushContainer(node);
        return node;
    }

    /// <summary>
    /// Elements (1, 0, 0, 1, x, y) leave scale and rotation unchanged and only move by pos; for pos
    /// (10, 20) a point (0, 0) maps to (10, 20).
    /// </summary>
    private static AffineMatrix CreateTranslation(PointF pos)
    {
        return new AffineMatrix(1f, 0f, 0f, 1f, pos.X, pos.Y);
    }

    /// <summary>
    /// Pop throws InvalidOperationException if there are more pops than pushes.
    /// </summary>
    internal void PopContainer()
    {
        mParent = mContainerStack.Pop();
    }

    internal void AddChild(LayoutNode2 node)
    {
        mParent.AppendChild(node);
    }

    /// <summary>
    /// The rectangle is used as given; callers that need the recorder origin apply OffsetRectangle
    /// first.
    /// </summary>
    internal void AddRectangle(RectangleF rectangle, ColorValue color)
    {
        DrawingShape rect = DrawingShape.FromRectangle(rectangle);
        rect.SetFill(new StrokeStyle(color));
        this.AddChild(rect);
    }

    internal void AddPolygon(PointF[] points, bool closed, ColorValue color)
    {
        DrawingShape poly = DrawingShape.FromPolygon(points, closed, true);
        poly.SetFill(new StrokeStyle(color));
        this.AddChild(poly);
    }

    /// <summary>
    /// Shading and color calls all go through the same ColorStack owned by this recorder.
    /// </summary>
    internal void SetShading(Shading shading)
    {
        mColorStack.PushShading(shading);
    }

    internal void ClearShading()
    {
        mColorStack.PopShading();
    }

    internal ColorValue PushColor(ColorValue elementColor)
    {
        return mColorStack.PushShading(elementColor);
    }

    internal ColorValue ReplaceColor(ColorValue elementColor, ColorValue backgroundColor)
    {
        return mColorStack.PushShading(elementColor, backgroundColor);
    }

    internal bool IsShadingActive(Shading paraBackShd)
    {
        // The auto color from the layout options is passed in so the stack can compare the shading
        // against it.
        return mColorStack.IsShading(paraBackShd, GetContext().GetAutoColor());
    }

    internal void SetOrigin(PointF origin)
    {
        mOrigin = origin;
    }

    /// <summary>
    /// Adds the origin set by SetOrigin, which starts at (0, 0); with origin (5, 5) the point (1,
    /// 2) becomes (6, 7).
    /// </summary>
    internal PointF Offset(PointF point)
    {
        return new PointF(mOrigin.X + point.X, mOrigin.Y + point.Y);
    }

    /// <summary>
    /// Only the location is shifted; the size is kept.
    /// </summary>
    internal RectangleF OffsetRectangle(RectangleF rect)
    {
        return new RectangleF(Offset(rect.Location), rect.Size);
    }

    internal CompositeNode4 CurrentContainer()
    {
        return mParent;
    }

    internal LayoutOptions2 GetContext()
    {
        return mOptions;
    }

    private readonly LayoutOptions2 mOptions;
    private CompositeNode4 mParent;
    private readonly Stack<CompositeNode4> mContainerStack;
    private readonly ColorStack mColorStack = new ColorStack();
    private PointF mOrigin = PointF.Empty;
}

/// <summary>
/// Converts color text in several forms (names, hex digits, rgb and hsl value lists) to ColorValue,
/// returning null when the input cannot be read.
/// </summary>
internal sealed class ColorParser
{
    internal static ColorValue ParseColor(string colorString)
    {
        // Named colors are tried first and system color names second; an empty result from both
        // becomes null.
        string s = StringHelper.Normalize(colorString);

        ColorValue c = ColorLookup.FromName(s);
        if (c.IsEmpty())
            c = FromSystemColorName(s);
        if (c.IsEmpty())
            return null;

        return c;
    }

    /// <summary>
    /// Only 3 or 6 digits are accepted; other lengths return null.
    /// </summary>
    internal static ColorValue ParseHexColor(string hexString)
    {
        if (hexString.Length != 3 && hexString.Length != 6)
            return null;

        int shift = 4;
        int multiplier = 1;
        // Each short-form digit fills a whole byte: shifting by 8 and multiplying by 17 turns 'A'
        // (10) into 170, so "F0A" gives the same channels as "FF00AA".
        if (hexString.Length == 3)
        {
            shift *= 2;
            multiplier = 17;
        }

        int argb = 0;
        for (int i = 0; i < hexString.Length; i++)
        {
            int digit;
            char c = hexString[i];
            if (c >= '0' && c <= '9')
                digit = c - '0';
            else if (c >= 'A' && c <= 'F')
                digit = c - 'A' + 10;
            else if (c >= 'a' && c <= 'f')
                digit = c - 'a' + 10;
            else
                return null;
            // Any character that is not a hex digit returns null before this point, so a partly
            // valid string yields no color.
            argb <<= shift;
            argb |= digit * multiplier;
        }
        // Adding -16777216 sets the top byte of the int to 255, so the parsed digits fill the
        // three low bytes with alpha fully set.
        return new ColorValue(-16777216 + argb);
    }

    /// <summary>
    /// Expects exactly five items, number-comma-number-comma-number, and reads the three components
    /// at positions 0, 2 and 4.
    /// </summary>
    internal static ColorValue ParseRgbFunction(DecorationSet color)
    {
        if (color.GetCount() != 5)
            return null;
        if (color[1].GetKind() != ValueKind4.Comma || color[3].GetKind() != ValueKind4.Comma)
            return null;
        int value = 0;
        ValueKind4 schemeType = color[0].GetKind();
        for (int i = 0; i < 5; i += 2)
        {
            Value2 component = color[i];
            // Every component must be the same kind as the first one, so numbers and percents
            // cannot be mixed; any other kind returns null.
            if ((component.GetKind() != ValueKind4.Number && component.GetKind() != ValueKind4.Percent) || component.GetKind() != schemeType)
                return null;
            double percentValue = component.GetNumber();
            // A percent is scaled to 0..255, so 100% gives 255; values are then clamped to 0..255
            // and rounded before being packed one byte per channel.
            if (component.GetKind() == ValueKind4.Percent)
                percentValue *= 2.55;
            int intValue = MathUtil.RoundToInt(MathUtil.Clamp(percentValue, 0d, 255d));
            value <<= 8;
            value |= intValue;
        }
        return new ColorValue(-16777216 + value);
    }

    internal static ColorValue ParseHslFunction(DecorationSet color)
    {
        if (color.GetCount() != 5)
            return null;
        // Hue must be a plain number and saturation and lightness must be percents; any other
        // layout returns null.
        if (color[0].GetKind() != ValueKind4.Number || color[1].GetKind() != ValueKind4.Comma || color[2].GetKind() != ValueKind4.Percent || color[3].GetKind() != ValueKind4.Comma || color[4].GetKind() != ValueKind4.Percent)
            return null;
        return FromHsl(color[0].GetNumber(), color[2].GetNumber(), color[4].GetNumber());
    }

    /// <summary>
    /// Converts HSL to RGB: hue becomes sixths of the circle, saturation and lightness are clamped
    /// to 0..100 and scaled to 0..1. For h=120, s=100, l=50: hue=2, temp2=1, temp1=0, so red (hue
    /// 4) gives 0, green (hue 2) gives 255, blue (hue 0) gives 0.
    /// </summary>
    private static ColorValue FromHsl(double h, double s, double l)
    {
        double hue = MathUtil.NormalizeDegrees(h) / 60d;
        double sat = MathUtil.Clamp(s, 0d, 100d) / 100d;
        double light = MathUtil.Clamp(l, 0d, 100d) / 100d;
        // temp2 is the largest channel value and temp1 the smallest; the three channels are read
        // from the same curve at hue offsets of +2, 0 and -2 sixths.
        double temp2 = light <= 0.5 ? light * (sat + 1d) : light + sat - light * sat;
        double temp1 = light * 2d - temp2;
        int r = HueToChannel(temp1, temp2, hue + 2d);
        int g = HueToChannel(temp1, temp2, hue);
        int b = HueToChannel(temp1, temp2, hue - 2d);
        return new ColorValue(r, g, b);
    }

    private static int HueToChannel(double temp1, double temp2, double hue)
    {
        // The 0..1 component is scaled to 0..255 and clamped before rounding, so rounding errors
        // cannot leave the byte range.
        return NumericConversions.ToIntRounded(MathUtil.Clamp(HueToComponent(temp1, temp2, hue) * 255d, 0d, 255d));
    }

    /// <summary>
    /// Wraps hue into 0..6 once, then rises linearly in 0..1, stays at temp2 in 1..3, falls in
    /// 3..4, and stays at temp1 from 4 to 6.
    /// </summary>
    private static double HueToComponent(double temp1, double temp2, double hue)
    {
        if (hue < 0d)
            hue += 6d;
        if (hue > 6d)
            hue -= 6d;
        if (hue < 1d)
            return temp1 + (temp2 - temp1) * hue;
        if (hue < 3d)
            return temp2;
        if (hue < 4d)
            return temp1 + (temp2 - temp1) * (4d - hue);
        return temp1;
    }

    /// <summary>
    /// Maps normalized system color names to System.Drawing.SystemColors values; some names share a
    /// color, and an unknown name returns ColorValue.Empty, which ParseColor turns into null.
    /// </summary>
    private static ColorValue FromSystemColorName(string colorValue)
    {
        string s = StringHelper.Normalize(colorValue);
        Color color;
        if (s == StringTable.Get(1247615788))
            color = SystemColors.ActiveBorder;
        else if (s == StringTable.Get(1247615704) || s == StringTable.Get(1247615664))
            color = SystemColors.ActiveCaption;
        else if (s == StringTable.Get(1247615761))
            color = SystemColors.AppWorkspace;
        else if (s == StringTable.Get(1247568700))
            color = SystemColors.Control;
        else if (s == StringTable.Get(1247615636) || s == StringTable.Get(1247615594))
            color = SystemColors.ButtonFace;
        else if (s == StringTable.Get(1247615577))
            color = SystemColors.ButtonHighlight;
        else if (s == StringTable.Get(1247615519) || s == StringTable.Get(1247615488) || s == StringTable.Get(1247615750) || s == StringTable.Get(1247615723) || s == StringTable.Get(1247615555))
            color = SystemColors.ButtonShadow;
        else if (s == StringTable.Get(1247615611))
            color = SystemColors.ButtonFace;
        else if (s == StringTable.Get(1247615464))
            color = SystemColors.GrayText;
        else if (s == StringTable.Get(1247593092))
            color = SystemColors.Highlight;
        else if (s == StringTable.Get(1247615692))
            color = SystemColors.HighlightText;
        else if (s == StringTable.Get(1247615403))
            color = SystemColors.InactiveBorder;
        else if (s == StringTable.Get(1247615541))
            color = SystemColors.InactiveCaption;
        else if (s == StringTable.Get(1247615361))
            color = SystemColors.InactiveCaptionText;
        else if (s == StringTable.Get(1247615390))
            color = SystemColors.ControlLight;
        else if (s == StringTable.Get(1247615449))
            color = SystemColors.InfoText;
        else if (s == StringTable.Get(1247615343))
            color = SystemColors.Menu;
        else if (s == StringTable.Get(1247615434))
            color = SystemColors.MenuText;
        else if (s == StringTable.Get(1247615419))
            color = SystemColors.ScrollBar;
        else if (s == StringTable.Get(1247027770))
            color = SystemColors.Window;
        else if (s == StringTable.Get(1247615654))
            color = SystemColors.WindowFrame;
        else if (s == StringTable.Get(1247027765))
            color = SystemColors.WindowText;
        else
            return ColorValue.Empty;

        return ColorValue.FromColor(color);
    }
}

/// <summary>
/// Holds a required key and an optional value that can be built from a list of one or two items and
/// turned back into a list.
/// </summary>
internal sealed class ComponentPair : DocumentHandleBase
{
    private readonly ItemKey2 mKey;
    private readonly DocumentHandleBase mValue;

    [Obsolete("Use 'GetInstance' instead")]
    public ComponentPair(ValueList2 list)
    {
        int count = list.Count;
        // A list of zero or more than two items is rejected; with one item the value stays null.
        if (count < 1 || count > 2)
            throw new ArgumentException(StringTable.Get(1246002690) + count.ToString(), StringTable.Get(1245997712));
        mKey = ItemKey2.FromObject(list[0]);
        mValue = count == 1 ? null : list[1];
    }

    public ComponentPair(ItemKey2 key, DocumentHandleBase value)
    {
        // The key may not be null, while a null value is allowed and means a one-item pair.
        mKey = key ?? throw new ArgumentNullException(StringTable.Get(1245997709));
        mValue = value;
    }

    /// <summary>
    /// Returns null for null input and the same instance when it already is a pair; anything else
    /// is converted to a list first.
    /// </summary>
    public static ComponentPair FromObject(object obj)
    {
        if (obj == null)
            return null;
        ComponentPair pair = obj as ComponentPair;
        if (pair != null)
            return pair;
        return new ComponentPair(ValueList2.GetInstance(obj));
    }

    public static ComponentPair FromSource(ValueSource2 source, bool explicitly)
    {
        return new ComponentPair(ValueList2.GetInstance(source, explicitly));
    }

    /// <summary>
    /// Unlike FromObject, a null handle throws, and null is returned only when no list can be made
    /// from the handle.
    /// </summary>
    public static ComponentPair FromBase(DocumentHandleBase handle)
    {
        if (handle == null)
            throw new ArgumentNullException(StringTable.Get(1245997690));
        ComponentPair pair = handle as ComponentPair;
        if (pair != null)
            return pair;
        ValueList2 list = ValueList2.GetInstance(handle);
        if (list != null)
            return new ComponentPair(list);
        return null;
    }

    public static ComponentPair FromSourceInverted(ValueSource2 source, bool explicitly)
    {
        return new ComponentPair(ValueList2.GetInstanceInverted(source, explicitly));
    }

    public ItemKey2 GetFirst()
    {
        return mKey;
    }

    public DocumentHandleBase GetSecond()
    {
        return mValue;
    }

    /// <summary>
    /// Writes one item when there is no value and two items otherwise, matching the list lengths
    /// the constructor accepts.
    /// </summary>
    public override Asn1Object GetDataHandle()
    {
        if (mValue != null)
            return new ItemList2(mKey, mValue);
        return new ItemList2(mKey);
    }
}

/// <summary>
/// Turns path and shape drawing calls into DrawingShape nodes on a PaintingContext, picking fill
/// and stroke from the current drawing mode and recording when a mode had to be handled by
/// fallback.
/// </summary>
internal sealed class ShapeBuilder
{
    private bool mHasFallback;
    private readonly PaintingContext mContext;

    internal ShapeBuilder(IResourceLocator resourceLocator, IPainter2 painter)
    {
        mContext = new PaintingContext(resourceLocator, painter);
    }

    public void Finish()
    {
        GetRenderContext().Finish();
    }

    public void AddGroupPath(GroupShape4 group, PointF[] points)
    {
        GetRenderContext().AppendToCurrent(group);
    }

    /// <summary>
    /// The point is transformed by the current matrix and drawn as a 0.02 by 0.02 square centered
    /// on it, stroked with the given color.
    /// </summary>
    internal void DrawPointMarker(PointF point, ColorValue color)
    {
        PointF pos = GetRenderContext().GetState().GetTransformStack().TransformPoint(point);
        DrawingShape marker = DrawingShape.FromRectangle(new RectangleF(pos.X - 0.01f, pos.Y - 0.01f, 0.02f, 0.02f));
        marker.SetStroke(new ShadingEffect(color));
        GetRenderContext().AppendToCurrent(marker);
    }

    public void DrawRectangle(RectangleF rect)
    {
        Brush4 path = Brush4.FromRectangle(rect);
        DrawGeometry(path, false, true);
    }

    /// <summary>
    /// The fill comes from the current state color; no stroke is used.
    /// </summary>
    public void DrawFilledRectangle(RectangleF rect)
    {
        Brush4 path = Brush4.FromRectangle(rect);
        AddShape(path, null, new ShadingEffect(GetRenderContext().GetState().GetColor()));
    }

    public void DrawPath(PathData pathData, StrokeStyle fill, AnchorResult stroke)
    {
        Brush4 path = new Brush4();
        for (int i = 0; i < pathData.GetSegments().GetCount(); i++)
            path.GetFigures().Add(PathFigure.FromSegment(pathData.GetSegments()[i]));
        AddShape(path, fill, stroke);
    }

    public void DrawImage(RectangleF bounds, RectangleF target, byte[] imageBytes)
    {
        DrawImageInBounds(bounds, target, new AffineMatrix(), imageBytes);
    }

    /// <summary>
    /// The target bounds are transformed by the current matrix before the painter measures the
    /// region; a null result leaves the group stack unchanged.
    /// </summary>
    public void DrawShape(ImageRegion region, int layer)
    {
        RectangleF bounds = GetRenderContext().GetState().GetTransformStack().GetMatrix().TransformRectangle((RectangleF)region.TargetBounds());
        LayoutNode2 node = GetRenderContext().GetPainter().Measure(region, bounds, layer);
        if (node != null)
            GetRenderContext().GetGroupStack().Replace(node);
    }

    public void DrawImageInBounds(RectangleF bounds, RectangleF target, AffineMatrix matrix, byte[] imageBytes)
    {
        // Nothing is drawn without image bytes or when the bounds have zero width or height, which
        // would leave the rectangle mapping below undefined.
        if (imageBytes == null || MathUtil.IsZero(bounds.Width) || MathUtil.IsZero(bounds.Height))
            return;

        ImageData3 imageData = ByteTransform.ReadImageInfo(imageBytes);
        ImageNode2 image = new ImageNode2(new PointF((float)imageData.GetLeft(), (float)imageData.GetTop()), (SizeF)imageData.GetSize(), imageBytes);
        // The inner group applies the inverse of the given matrix to the image; the outer group is
        // clipped to the bounds and maps those bounds onto the target rectangle.
        GroupShape4 inner = new GroupShape4(null);
        inner.AppendChild(image);
        inner.Transform(matrix.Invert());
        GroupShape4 outer = new GroupShape4(null);
        outer.AppendChild(inner);
        outer.SecondaryPath(Brush4.FromRectangle(bounds));
        outer.Transform(AffineMatrix.CreateRectMapping(bounds, target));
        GetRenderContext().Append(outer);
    }

    public void DrawSegment(PathFigure figure, bool fill, bool stroke)
    {
        Brush4 path = new Brush4(1);
        path.GetFigures().Add(figure);
        DrawGeometry(path, fill, stroke);
    }

    /// <summary>
    /// The fill and stroke are chosen for the current mode, so in Clip mode no stroke is drawn even
    /// when stroke is true.
    /// </summary>
    public void DrawGeometry(Brush4 path, bool fill, bool stroke)
    {
        StrokeStyle fillStyle = fill ? GetFillForMode() : null;
        AnchorResult strokeStyle = stroke ? GetStrokeForMode() : null;
        AddShape(path, fillStyle, strokeStyle);
    }

    /// <summary>
    /// Unlike DrawGeometry, fill and stroke come straight from the state without mode handling, and
    /// the shape is transformed by the current matrix and handed to the painter with a layer.
    /// </summary>
    public void DrawGeometryWithLayer(Brush4 path, bool fill, bool stroke, int layer)
    {
        StrokeStyle fillStyle = fill ? GetRenderContext().GetState().GetFill() : null;
        AnchorResult strokeStyle = stroke ? GetRenderContext().GetState().GetStroke() : null;
        if (fillStyle == null && strokeStyle == null)
            return;

        DrawingShape shape = new DrawingShape(path);
        shape.GetPath().SetFillMode(FillModeConverter.ToFillMode(GetRenderContext().GetState().GetFillRule()));
        shape.SetFill(fillStyle);
        shape.SetStroke(strokeStyle);
        shape.Transform(GetRenderContext().GetState().GetTransformStack().GetMatrix());
        LayoutNode2 node = GetRenderContext().GetPainter().Layout(shape, GetRenderContext().GetState().GetMode(), layer);
        if (node != null)
            GetRenderContext().GetGroupStack().Replace(node);
    }

    /// <summary>
    /// Mask, Clip, Normal and InverseMask are accepted as they are; any other mode logs a warning
    /// and sets the fallback flag, but the state fill is still returned.
    /// </summary>
    private StrokeStyle GetFillForMode()
    {
        ItemKind3 mode = GetRenderContext().GetState().GetMode();
        switch (mode)
        {
            case ItemKind3.Mask:
            case ItemKind3.Clip:
            case ItemKind3.Normal:
            case ItemKind3.InverseMask:
                break;
            default:
                GetLogger().GetWarningLog().Log(LogLevel.Warning, DiagnosticCode.UnsupportedFeature, StringTable.Get(1247097885), CommandNames.GetName(GetRenderContext().GetState().GetMode()));
                SetHasFallback(true);
                break;
        }
        return GetRenderContext().GetState().GetFill();
    }

    /// <summary>
    /// Clip draws no outline, Mask strokes in black and InverseMask in white; Normal and
    /// unsupported modes use the state stroke, unsupported ones also logging a warning and setting
    /// fallback.
    /// </summary>
    private AnchorResult GetStrokeForMode()
    {
        switch (GetRenderContext().GetState().GetMode())
        {
            case ItemKind3.Clip:
                return null;
            case ItemKind3.Mask:
                return new ShadingEffect(ColorValue.Black);
            case ItemKind3.InverseMask:
                return new ShadingEffect(ColorValue.White);
            case ItemKind3.Normal:
                return GetRenderContext().GetState().GetStroke();
            default:
                GetLogger().GetWarningLog().Log(LogLevel.Warning, DiagnosticCode.UnsupportedFeature, StringTable.Get(1247097885), CommandNames.GetName(GetRenderContext().GetState().GetMode()));
                SetHasFallback(true);
                return GetRenderContext().GetState().GetStroke();
        }
    }

    /// <summary>
    /// A shape with neither fill nor stroke would draw nothing, so it is skipped.
    /// </summary>
    private void AddShape(Brush4 path, StrokeStyle fill, AnchorResult stroke)
    {
        if (fill == null && stroke == null)
            return;

        DrawingShape shape = new DrawingShape(path);
        shape.GetPath().SetFillMode(FillModeConverter.ToFillMode(GetRenderContext().GetState().GetFillRule()));
        shape.SetFill(fill);
        shape.SetStroke(stroke);
        GetRenderContext().Append(shape);
    }

    public void AddGroup(GroupShape4 group)
    {
        GetRenderContext().Append(group);
    }

    /// <summary>
    /// Removes and returns the top group of the render context group stack.
    /// </summary>
    public GroupShape4 PopGroup()
    {
        return GetRenderContext().GetGroupStack().Pop();
    }

    /// <summary>
    /// Closes the current figure and adds the path with a stroke only; nothing happens when there
    /// is no path or no stroke.
    /// </summary>
    public void ApplyStroke()
    {
        AnchorResult stroke = GetRenderContext().GetState().GetStroke();
        if (GetRenderContext().GetState().GetPathBuilder().GetPath() == null || stroke == null)
            return;

        GetRenderContext().GetState().GetPathBuilder().CloseFigure();
        AddCurrentPath(null, stroke);
    }

    /// <summary>
    /// Adds the current path with the mode-dependent fill and no stroke, and without closing the
    /// figure first.
    /// </summary>
    public void ApplyStrokeOnly()
    {
        StrokeStyle fill = GetFillForMode();
        if (GetRenderContext().GetState().GetPathBuilder().GetPath() == null || fill == null)
            return;

        AddCurrentPath(fill, null);
    }

    /// <summary>
    /// Both styles are read before the check, so an unsupported mode logs its warning twice even if
    /// nothing is drawn.
    /// </summary>
    public void ApplyFillAndStroke()
    {
        AnchorResult stroke = GetStrokeForMode();
        StrokeStyle fill = GetFillForMode();
        if (GetRenderContext().GetState().GetPathBuilder().GetPath() == null || (stroke == null && fill == null))
            return;

        GetRenderContext().GetState().GetPathBuilder().CloseFigure();
        AddCurrentPath(fill, stroke);
    }

    private void AddCurrentPath(StrokeStyle fill, AnchorResult stroke)
    {
        // The path is transformed in place by the inverse of the current matrix before being
        // wrapped, so the builder path itself is changed.
        GetRenderContext().GetState().GetPathBuilder().GetPath().Transform(GetRenderContext().GetState().GetTransformStack().GetMatrix().Invert());
        DrawingShape shape = new DrawingShape(GetRenderContext().GetState().GetPathBuilder().GetPath());
        shape.GetPath().SetFillMode(FillModeConverter.ToFillMode(GetRenderContext().GetState().GetFillRule()));
        shape.SetFill(fill);
        shape.SetStroke(stroke);
        GetRenderContext().Append(shape);
    }

    public bool HasFallback()
    {
        return mHasFallback;
    }

    /// <summary>
    /// This private setter is called only with true in this class, so once set the flag stays set
    /// for the life of the builder.
    /// </summary>
    private void SetHasFallback(bool value)
    {
        mHasFallback = value;
    }

    public PaintingContext GetRenderContext()
    {
        return mContext;
    }

    /// <summary>
    /// Logging goes through the options found by the resource locator of the render context.
    /// </summary>
    public RenderOptions GetLogger()
    {
        return GetRenderContext().GetResourceLocator().Locate();
    }
}

/// <summary>
/// Runs a list of field handlers in the order they were added; the list is created on the first add
/// and set back to null when the last one is removed, so IsEmpty is a null check.
/// </summary>
internal sealed class FieldUpdateHandlers
{
    private List<IFieldComparer> mHandlers;

    internal void AddHandler(IFieldComparer handler)
    {
        if (IsEmpty())
            mHandlers = new List<IFieldComparer>();
        mHandlers.Add(handler);
    }

    internal void RemoveHandler(IFieldComparer handler)
    {
        if (IsEmpty())
            return;
        mHandlers.Remove(handler);
        if (mHandlers.Count == 0)
            mHandlers = null;
    }

    /// <summary>
    /// Each handler gets the field returned by the previous one; Continue moves on, Stop returns
    /// that state at once, and any other formatter throws.
    /// </summary>
    internal FieldState2 ProcessFieldPair(Field field, Field otherField)
    {
        if (IsEmpty())
            return null;

        FieldState2 state = null;
        foreach (IFieldComparer handler in mHandlers)
        {
            state = handler.Process(field, otherField);
            FieldFormatter formatter = state.GetFormatter();
            if (formatter != FieldFormatter.Continue)
            {
                if (formatter == FieldFormatter.Stop)
                    return state;
                throw new InvalidOperationException();
            }
            field = state.GetField();
        }
        // Returns the state of the last handler, or null when there are no handlers.
        return state;
    }

    internal void NotifyHandlers(FieldUpdater updater, Options options)
    {
        if (IsEmpty())
            return;
        foreach (IFieldComparer handler in mHandlers)
            handler.Notify(updater, options);
    }

    /// <summary>
    /// Stops at the first handler that reports it handled the updater.
    /// </summary>
    internal bool TryHandle(FieldUpdater updater)
    {
        if (IsEmpty())
            return false;
        foreach (IFieldComparer handler in mHandlers)
        {
            if (handler.TryHandle(updater))
                return true;
        }
        return false;
    }

    internal bool IsEmpty()
    {
        return mHandlers == null;
    }
}

/// <summary>
/// Collects values into a ValueListBuilder and compiles them with a binding into a signature
/// object.
/// </summary>
internal sealed class ValueCollector
{
    private ValueListBuilder mBuilder;

    public ValueCollector()
    {
        mBuilder = new ValueListBuilder();
    }

    /// <summary>
    /// Drops everything collected so far by replacing the builder.
    /// </summary>
    public void Reset()
    {
        mBuilder = new ValueListBuilder();
    }

    public void AddSizedValue(BigNumber2 value)
    {
        // Zero and negative values are rejected with an ArgumentException.
        if (value.GetSign() <= 0)
            throw new ArgumentException(StringTable.Get(1246203837), StringTable.Get(1246203790));
        mBuilder.Add(new IntegerValue(value));
    }

    public void AddItem(ExpressionNode item)
    {
        mBuilder.Add(item);
    }

    public void AddEntry(QuotaRule entry)
    {
        mBuilder.Add(entry);
    }

    public void AddDate(DateTime date)
    {
        mBuilder.Add(new DateValue(date));
    }

    public void InsertDate(DateTime date)
    {
        mBuilder.Insert(new DateValue(date));
    }

    public void InsertItem(ExpressionNode item)
    {
        mBuilder.Insert(item);
    }

    /// <summary>
    /// Any exception from the conversion is rethrown as an ArgumentException carrying the text of
    /// the original exception.
    /// </summary>
    public void AddConverted(AsymmetricKey key)
    {
        try
        {
            mBuilder.Add(ExpressionConverter.Convert(key));
        }
        catch (Exception e)
        {
            throw new ArgumentException(StringTable.Get(1246203771) + e.ToString());
        }
    }

    /// <summary>
    /// The holder state must be a Binding or the cast throws; it is added last, after all collected
    /// values, before the list is built.
    /// </summary>
    public DigitalSignature2 Compile(ISourceHolder holder)
    {
        Binding binding = (Binding)holder.GetState();
        mBuilder.Add(binding);
        ConfigSource2 source = mBuilder.Build();
        CategoryFilter filter = LookupHelpers.ToDescriptorFromIgo(holder, source);
        return new DigitalSignature2(new ConfigEnvelope(source, binding, filter));
    }

    public IEnumerable<string> GetNames()
    {
        return LookupHelpers.GetNames();
    }
}

/// <summary>
/// Draws a placeholder bitmap: a light gray fill with a red 3-pixel border and both diagonals.
/// </summary>
internal static class PlaceholderImageFactory
{
    private static readonly float LineWidth = 3f;
    private static readonly Color BackgroundColor = Color.FromArgb(200, 200, 200);
    private static readonly Color LineColor = Color.FromArgb(255, 0, 0);

    public static Bitmap2 CreatePlaceholderImage(int width, int height)
    {
        Bitmap2 image = new Bitmap2(width, height);
        using (GraphicsScope scope = new GraphicsScope(image))
        {
            using (Pen pen = new Pen(LineColor, LineWidth))
            using (System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(BackgroundColor))
            {
                Graphics graphics = scope.GetGraphics();
                Rectangle bounds = new Rectangle(0, 0, width, height);
                graphics.FillRectangle(brush, bounds);
                graphics.DrawRectangle(pen, bounds);
                // The two lines join opposite corners, crossing in the middle of the image.
                graphics.DrawLine(pen, 0, 0, width, height);
                graphics.DrawLine(pen, 0, height, width, 0);
                return image;
            }
        }
    }
}

/// <summary>
/// Holds one static image provider used for all image creation; SetProvider must be called before
/// either create method, or they dereference null.
/// </summary>
internal static class ImageServiceLocator
{
    private static IBufferFactory gProvider;

    public static void SetProvider(IBufferFactory provider)
    {
        gProvider = provider;
    }

    /// <summary>
    /// Exceptions from the provider pass through here, unlike TryCreate.
    /// </summary>
    internal static IFactory CreateFromBytes(int width, int height, byte[] data)
    {
        return gProvider.Allocate(width, height, data);
    }

    /// <summary>
    /// Any exception from the provider is swallowed and reported as null.
    /// </summary>
    internal static ITabCollection TryCreate(object source)
    {
        try
        {
            return gProvider.Allocate(source);
        }
        catch
        {
            return null;
        }
    }
}

/// <summary>
/// Collects a border line width, style and color from space-separated text and converts them to a
/// Border.
/// </summary>
internal sealed class BorderSpec
{
    private double mLineWidth;
    private LineStyle mLineStyle;
    private ColorValue mLineColor;

    private BorderSpec()
    {
        SetColor(ColorValue.Empty);
    }

    /// <summary>
    /// A null spec is replaced with a new one, so repeated calls can merge several values into the
    /// same spec.
    /// </summary>
    internal static BorderSpec Parse(BorderSpec info, string value)
    {
        if (info == null)
            info = new BorderSpec();

        if (value == StringTable.Get(1247103498))
        {
            info.SetStyle(LineStyle.None);
        }
        else
        {
            // Each token is tested in order as a color, then a number for the width, and otherwise
            // as a style only while no style is set yet.
            string[] options = value.Split(new char[] { ' ' });
            bool hasWidth = false;

            for (int i = 0; i < options.Length; i++)
            {
                string s = options[i].Trim();
                if (s.StartsWith(StringTable.Get(1247086518), StringComparison.Ordinal) || s == StringTable.Get(1247207928))
                {
                    info.SetColor(WordValueConverter.ParseColor(s));
                }
                else if (NumberConverter.IsNumeric(s))
                {
                    hasWidth = true;
                    info.SetWidth(NumberConverter.ParseDouble(s));
                }
                else if (info.GetStyle() == LineStyle.None)
                {
                    info.SetStyle(DocumentCodeTables.ParseLineStyle(s));
                }
            }

            // An explicit width of zero turns the border off even when a style was given.
            if (hasWidth && info.GetWidth() == 0d)
                info.SetStyle(LineStyle.None);
        }

        return info;
    }

    internal static Border ToBorder(BorderSpec info, double space, bool noSpace)
    {
        Border border = new Border();
        if (info != null)
        {
            border.SetLineStyle(info.GetStyle());
            border.SetColor(info.GetColor());
            border.SetLineWidth(WordValueConverter.ConvertBorderWidth(border, info.GetWidth()));
        }

        // Spacing is set only for a visible style and capped at 31 points before rounding; a space
        // of 40 points becomes 31.
        if (!noSpace && info != null && info.GetStyle() != LineStyle.None)
        {
            double points = UnitConverter4.ToPoints(space);
            border.SetSpace(MathUtil.RoundToInt(points > 31d ? 31d : points));
        }

        // A border equal to the empty border is marked explicit so it is still treated as set.
        if (border.Equals(Border.EmptyBorder))
            border.SetIsExplicit(true);

        return border;
    }

    internal static Border ToBorderDefault(BorderSpec info)
    {
        return ToBorder(info, 0d, false);
    }

    internal double GetWidth()
    {
        return mLineWidth;
    }

    private void SetWidth(double value)
    {
        mLineWidth = value;
    }

    internal LineStyle GetStyle()
    {
        return mLineStyle;
    }

    private void SetStyle(LineStyle value)
    {
        mLineStyle = value;
    }

    internal ColorValue GetColor()
    {
        return mLineColor;
    }

    private void SetColor(ColorValue value)
    {
        mLineColor = value;
    }
}

/// <summary>
/// Reads and writes float arrays under keys made from a name and one of two fixed suffixes;
/// subclasses supply key resolution, normalization, preparation and storage.
/// </summary>
internal abstract class KeyedFloatArrayStore : MetricsStoreBase
{
    private readonly string mBaseName;

    protected abstract string ResolveKey(string name, string suffix);
    protected abstract string NormalizeKey(string key);
    protected abstract void PrepareKey(string key);
    protected abstract float[] ReadValues(string key);
    protected abstract void WriteValues(string key, float[] values);

    /// <summary>
    /// Starts as an empty string; only subclasses read or change it through GetLastKey and
    /// SetLastKey.
    /// </summary>
    private string mLastKey = string.Empty;

    protected KeyedFloatArrayStore(string baseName)
    {
        mBaseName = baseName;
    }

    protected string GetBaseName()
    {
        return mBaseName;
    }

    protected string GetLastKey()
    {
        return mLastKey;
    }

    protected void SetLastKey(string value)
    {
        mLastKey = value;
    }

    /// <summary>
    /// Reads call PrepareKey on the key before reading, while writes pass the key straight to
    /// WriteValues.
    /// </summary>
    public float[] ReadFloats(string name)
    {
        string key = BuildPrimaryKey(name);
        PrepareKey(key);
        return ReadValues(key);
    }

    public float[] ReadAltFloats(string name)
    {
        string key = BuildAlternateKey(name);
        PrepareKey(key);
        return ReadValues(key);
    }

    public void WriteFloats(string name, float[] values)
    {
        WriteValues(BuildPrimaryKey(name), values);
    }

    public void WriteAltFloats(string name, float[] values)
    {
        WriteValues(BuildAlternateKey(name), values);
    }

    /// <summary>
    /// The primary and alternate keys differ only in the suffix passed to ResolveKey, and both are
    /// normalized afterward.
    /// </summary>
    private string BuildPrimaryKey(string name)
    {
        return NormalizeKey(ResolveKey(name, StringTable.Get(1247131024)));
    }

    private string BuildAlternateKey(string name)
    {
        return NormalizeKey(ResolveKey(name, StringTable.Get(1247131010)));
    }
}
