using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using Newtonsoft.Json;

/// <summary>
/// GraphicState
/// </summary>
[JsonObject(MemberSerialization = MemberSerialization.OptIn)]
internal sealed class GraphicsState5 : ICloneable
{
    #region Ctor

    /// <summary>
    /// Initializes a new instance of the <see cref="GraphicsState5" /> class.
    /// </summary>
    /// <param name="device">The device.</param>
    [JsonConstructor]
    public GraphicsState5(EpsRenderState device)
    {
        // Must come first: CreateDefaultClip below reads the render target's BoundingBox.
        SetRenderTarget(device);
        SetCurrentPath(new CompositeShape());
        ClippingPath = CreateDefaultClip();
        // When the state is first built, the old transform is null, so the setter takes its else
        // branch and uses value.bonw() as the base transform.
        CurrentTransform = new TransformMatrix();
        Pen = new PenSettings();
        Font = new FontSpec2("Arial");
        Color = new ArgbColor(0, 0, 0);
        // Each plane gets its own empty executable array, so fresh states never share one.
        BlackGeneration = GetDefaultColorPlane();
        UnderColorRemoval = GetDefaultColorPlane();
        RedColorTransfer = GetDefaultColorPlane();
        GreenColorTransfer = GetDefaultColorPlane();
        BlueColorTransfer = GetDefaultColorPlane();
        GrayColorTransfer = GetDefaultColorPlane();
        SetLabel("NullObject");
    }

    private GraphicsState5()
    {
    }
    #endregion

    /// <summary>
    /// Gets the device.
    /// </summary>
    /// <returns></returns>
    public EpsRenderState GetRenderTarget()
    {
        return this.m_renderTarget;
    }

    /// <summary>
    /// Sets the device.
    /// </summary>
    /// <param name="device">The device.</param>
    private void SetRenderTarget(EpsRenderState device)
    {
        this.m_renderTarget = device;
    }

    /// <summary>
    /// Gets or sets the clipping path stack.
    /// </summary>
    /// <value>
    /// The clipping path stack.
    /// </value>
    [JsonProperty]
    public Stack<CompositeShape> ClippingPathStack { get; private set; } = new Stack<CompositeShape>();

    #region Properties

    /// <summary>
    /// Gets or sets the current transform.
    /// </summary>
    /// <value>
    /// The current transform.
    /// </value>
    [JsonProperty]
    public TransformMatrix CurrentTransform
    {
        get => m_currentTransform;
        set
        {
            // The field is replaced before the base transform is derived, but the derivation
            // starts from the old value's bonx() result.
            var oldValue = this.m_currentTransform;
            this.m_currentTransform = value;
            var oldLocalTransform = oldValue?.bonx();

            TransformMatrix newLocalCurrentTransform;
            // A non-null, non-bonk result from the old transform is combined in place with the new
            // value. Otherwise the base comes from value.bonw(), so value must not be null here.
            if (oldLocalTransform != null && !oldLocalTransform.bonk())
            {
                oldLocalTransform.bonr(value);
                newLocalCurrentTransform = oldLocalTransform;
            }
            else
            {
                newLocalCurrentTransform = value.bonw();
            }

            SetBaseTransform(newLocalCurrentTransform);
        }
    }

    /// <summary>
    /// Gets the local current transform.
    /// </summary>
    /// <returns></returns>
    public TransformMatrix GetBaseTransform()
    {
        return this.m_baseTransform;
    }

    /// <summary>
    /// Sets the local transform.
    /// </summary>
    /// <param name="transform">The transform.</param>
    private void SetBaseTransform(TransformMatrix transform)
    {
        this.m_baseTransform = transform;
        // When bonx() yields null, the base transform itself becomes the effective transform.
        SetEffectiveTransform(transform.bonx() ?? transform);
    }

    /// <summary>
    /// Gets the world current transform.
    /// </summary>
    /// <returns></returns>
    public TransformMatrix GetEffectiveTransform()
    {
        return this.m_effectiveTransform;
    }

    /// <summary>
    /// Sets the world transform.
    /// </summary>
    /// <param name="trans">The trans.</param>
    private void SetEffectiveTransform(TransformMatrix trans)
    {
        this.m_effectiveTransform = trans;
        if (trans != null)
        {
            // The stored last point is passed through the new effective transform. SetLastPoint
            // also overwrites the start point.
            var lastPoint = GetLastPoint();
            if (lastPoint.HasValue)
            {
                SetLastPoint(trans.bonn(lastPoint.Value));
            }
        }
    }

    /// <summary>
    /// Gets or sets the pen.
    /// </summary>
    /// <value>
    /// The pen.
    /// </value>
    [JsonProperty]
    public PenSettings Pen { get; set; }

    /// <summary>
    /// Gets or sets the font.
    /// </summary>
    /// <value>
    /// The font.
    /// </value>
    [JsonProperty]
    public FontSpec2 Font { get; set; }

    /// <summary>
    /// Gets the bounds of the current path.
    /// </summary>
    /// <returns></returns>
    public RectangleF GetPathBounds()
    {
        // The cache is cleared only by SetCurrentPath, so a value set through SetCachedBounds
        // stays in use while the path object is edited in place.
        if (m_cachedBounds.HasValue)
        {
            return this.m_cachedBounds.Value;
        }

        return ComputeBounds(this.GetCurrentPath());
    }

    /// <summary>
    /// Sets the cached bounds.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetCachedBounds(RectangleF value)
    {
        this.m_cachedBounds = value;
    }

    /// <summary>
    /// Computes the bounds of the path after the current transform.
    /// </summary>
    /// <param name="path">The path.</param>
    /// <returns></returns>
    public RectangleF ComputeBounds(CompositeShape path)
    {
        var transform = this.CurrentTransform.bonx();
        CompositeShape worldPath;
        // The path is cloned before Draw, so the caller's path is never changed by measuring.
        if (transform != null && !transform.bonk())
        {
            worldPath = path.Clone();
            worldPath.Draw(transform);
        }
        else
        {
            worldPath = path;
        }

        return new BoundsCalculator().MeasureBounds(worldPath);
    }

    /// <summary>
    /// Gets the current path.
    /// </summary>
    /// <returns></returns>
    public CompositeShape GetCurrentPath()
    {
        return this.m_currentPath;
    }

    /// <summary>
    /// Sets the current path.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetCurrentPath(CompositeShape value)
    {
        this.m_currentPath = value;
        // A new path drops any cached bounds, and GetPathBounds then recomputes them.
        this.m_cachedBounds = null;
    }

    /// <summary>
    /// Gets or sets the clipping path.
    /// </summary>
    /// <value>
    /// The clipping path.
    /// </value>
    [JsonProperty]
    public CompositeShape ClippingPath { get; set; }

    /// <summary>
    /// Gets the last point.
    /// </summary>
    /// <returns></returns>
    public PointF? GetLastPoint()
    {
        return m_lastPoint;
    }

    /// <summary>
    /// Sets the last point.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetLastPoint(PointF? value)
    {
        // The start point is always overwritten as well. A caller that needs a different start
        // point must call SetStartPoint afterwards.
        m_lastPoint = value;
        SetStartPoint(value);
    }

    /// <summary>
    /// Gets the start point.
    /// </summary>
    /// <returns></returns>
    public PointF? GetStartPoint()
    {
        return m_startPoint;
    }

    /// <summary>
    /// Sets the start point.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetStartPoint(PointF? value)
    {
        m_startPoint = value;
    }

    /// <summary>
    /// Gets or sets the color.
    /// </summary>
    /// <value>
    /// The color.
    /// </value>
    [JsonProperty]
    public ArgbColor Color { get; set; }

    /// <summary>
    /// Gets or sets the black generation.
    /// </summary>
    /// <value>
    /// The black generation.
    /// </value>
    [JsonProperty]
    public ArrayValue BlackGeneration { get; set; }

    /// <summary>
    /// Gets or sets the under color removal.
    /// </summary>
    /// <value>
    /// The under color removal.
    /// </value>
    [JsonProperty]
    public ArrayValue UnderColorRemoval { get; set; }

    /// <summary>
    /// Gets or sets the red color transfer.
    /// </summary>
    /// <value>
    /// The red color transfer.
    /// </value>
    [JsonProperty]
    public ArrayValue RedColorTransfer { get; set; }

    /// <summary>
    /// Gets or sets the green color transfer.
    /// </summary>
    /// <value>
    /// The green color transfer.
    /// </value>
    [JsonProperty]
    public ArrayValue GreenColorTransfer { get; set; }

    /// <summary>
    /// Gets or sets the blue color transfer.
    /// </summary>
    /// <value>
    /// The blue color transfer.
    /// </value>
    [JsonProperty]
    public ArrayValue BlueColorTransfer { get; set; }

    /// <summary>
    /// Gets or sets the gray color transfer.
    /// </summary>
    /// <value>
    /// The gray color transfer.
    /// </value>
    [JsonProperty]
    public ArrayValue GrayColorTransfer { get; set; }

    /// <summary>
    /// Gets the soft mask.
    /// </summary>
    /// <returns></returns>
    public NamedCloneable GetSoftMask()
    {
        return this.m_softMask;
    }

    /// <summary>
    /// Sets the soft mask.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetSoftMask(NamedCloneable value)
    {
        this.m_softMask = value;
    }

    /// <summary>
    /// Gets the label.
    /// </summary>
    /// <returns></returns>
    public string GetLabel()
    {
        return this.m_label;
    }

    /// <summary>
    /// Sets the label.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetLabel(string value)
    {
        this.m_label = value;
    }

    /// <summary>
    /// Gets a value indicating whether the group is isolated.
    /// </summary>
    /// <returns></returns>
    public bool GetIsIsolated()
    {
        return this.m_fIsIsolated;
    }

    /// <summary>
    /// Sets whether the group is isolated.
    /// </summary>
    /// <param name="value">if set to <c>true</c> [value].</param>
    public void SetIsIsolated(bool value)
    {
        this.m_fIsIsolated = value;
    }

    /// <summary>
    /// Gets a value indicating whether the group is knockout.
    /// </summary>
    /// <returns></returns>
    public bool GetIsKnockout()
    {
        return this.m_fIsKnockout;
    }

    /// <summary>
    /// Sets whether the group is knockout.
    /// </summary>
    /// <param name="value">if set to <c>true</c> [value].</param>
    public void SetIsKnockout(bool value)
    {
        this.m_fIsKnockout = value;
    }

    /// <summary>
    /// Gets the overprint flag.
    /// </summary>
    /// <returns></returns>
    public bool GetOverprint()
    {
        return this.m_fOverprint;
    }

    /// <summary>
    /// Sets the overprint flag.
    /// </summary>
    /// <param name="value">if set to <c>true</c> [value].</param>
    private void SetOverprint(bool value)
    {
        this.m_fOverprint = value;
    }
    #endregion

    #region Transform methods
    /// <summary>
    /// Applies the local transform.
    /// </summary>
    /// <param name="dx">The dx.</param>
    /// <param name="dy">The dy.</param>
    public void Translate(float dx, float dy)
    {
        // Translate, Transform, Scale and Rotate change CurrentTransform in place, bypassing its
        // setter. The base transform becomes only the increment matrix.
        CurrentTransform.bonq(dx, dy);
        SetBaseTransform(new TransformMatrix(1f, 0f, 0f, 1f, dx, dy));
    }

    /// <summary>
    /// Multiplies the local transform.
    /// </summary>
    /// <param name="matrix">The matrix.</param>
    public void Transform(TransformMatrix matrix)
    {
        CurrentTransform.bonr(matrix);
        SetBaseTransform(matrix.bonw());
    }

    /// <summary>
    /// Applies the scale transform.
    /// </summary>
    /// <param name="dx">The dx.</param>
    /// <param name="dy">The dy.</param>
    public void Scale(float dx, float dy)
    {
        CurrentTransform.bonp(dx, dy);
        SetBaseTransform(new TransformMatrix(dx, 0f, 0f, dy, 0f, 0f));
    }

    /// <summary>
    /// Applies the rotate transform.
    /// </summary>
    /// <param name="angle">The angle.</param>
    public void Rotate(float angle)
    {
        var m = MatrixUtil.CreateRotation(angle);
        CurrentTransform.bonr(m);
        SetBaseTransform(m);
    }
    #endregion

    /// <summary>
    /// Determines whether the device is ready.
    /// </summary>
    /// <returns></returns>
    public bool IsDeviceReady()
    {
        return GetRenderTarget().GetIsFlipped();
    }

    private Dictionary<string, string> GetTextReplacements()
    {
        return GetRenderTarget().GetReplaceTextMapping();
    }

    private CompositeShape CreateDefaultClip()
    {
        return CompositeShape.FromRectangle(GetRenderTarget().BoundingBox);
    }

    /// <summary>
    /// Begins a scope.
    /// </summary>
    public void BeginScope()
    {
        GetRenderTarget().PushCanvas();
    }

    /// <summary>
    /// Ends a scope.
    /// </summary>
    public void EndScope()
    {
        GetRenderTarget().EndClip();
    }

    #region Path ops
    /// <summary>
    /// Closes the current subpath.
    /// </summary>
    public void ClosePath()
    {
        PathContainerHelpers.CloseSubpath(GetCurrentPath());
    }

    /// <summary>
    /// Resets the path.
    /// </summary>
    public void ResetCurrentPath()
    {
        // Clearing the last point first means a following LineTo or CurveTo throws until MoveTo
        // sets a point again.
        SetLastPoint(null);
        SetCurrentPath(new CompositeShape());
    }

    /// <summary>
    /// Strokes the path.
    /// </summary>
    public void StrokeCurrentPath()
    {
        // The pen is taken from the current state at stroke time. The path is then discarded, so
        // the next segment starts a new path.
        GetCurrentPath().SetPen(CreateStrokeStyle());
        RenderPath(GetCurrentPath());
        ResetCurrentPath();
    }

    /// <summary>
    /// Adds a bezier curve from the last point.
    /// </summary>
    public void CurveTo(PointF first, PointF second, PointF end)
    {
        ClosedShape subpath = PathContainerHelpers.GetOrCreateSubpath(GetCurrentPath());
        TransformMatrix transform = CurrentTransform;
        PointF[] points = new PointF[4];
        // GetLastPoint().Value throws InvalidOperationException when no current point exists.
        // Segment points are stored after the transform is applied, while the last point is kept
        // untransformed.
        points[0] = transform.bonn(GetLastPoint().Value);
        points[1] = transform.bonn(first);
        points[2] = transform.bonn(second);
        points[3] = transform.bonn(end);
        subpath.AddBezierSegments(points);
        SetLastPoint(end);
    }

    /// <summary>
    /// Adds a bezier curve from the last point.
    /// </summary>
    public void CurveTo(float x1, float y1, float x2, float y2, float x3, float y3)
    {
        CurveTo(new PointF(x1, y1), new PointF(x2, y2), new PointF(x3, y3));
    }

    /// <summary>
    /// Adds an arc.
    /// </summary>
    public void AddArc(RectangleF rect, double startAngle, double sweepAngle)
    {
        // The end point comes from the untransformed rectangle, matching how LineTo and CurveTo
        // keep the last point. Only the geometry is then moved into the transformed rectangle.
        ArcGeometry arc = new ArcGeometry(rect, startAngle, sweepAngle);
        SetLastPoint(arc.GetEndPoint());
        rect = CurrentTransform.bono(rect);
        arc.SetOrigin(rect.Location);
        arc.SetSize(rect.Size);
        PathContainerHelpers.GetOrCreateSubpath(GetCurrentPath()).AddSegments(arc);
    }
    #endregion

    #region Clipping path ops
    /// <summary>
    /// Resets the clip.
    /// </summary>
    public void ResetClip()
    {
        // The clip goes back to the render target's full bounding box.
        ClippingPath = CreateDefaultClip();
        GetRenderTarget().BeginClip();
    }

    /// <summary>
    /// Clips by the path.
    /// </summary>
    /// <param name="path">The path.</param>
    public void ApplyClip(CompositeShape path)
    {
        GetRenderTarget().IntersectClip(path);
    }
    #endregion

    /// <summary>
    /// Adds a line from the last point.
    /// </summary>
    public void LineTo(PointF point)
    {
        TransformMatrix transform = CurrentTransform;
        // The transformed last point is added first, then the transformed target point.
        PathContainerHelpers.AddPoint(GetCurrentPath(), transform.bonn(GetLastPoint().Value)).Points.Add(transform.bonn(point));
        SetLastPoint(point);
    }

    /// <summary>
    /// Adds a line from the last point.
    /// </summary>
    public void LineTo(float x, float y)
    {
        LineTo(new PointF(x, y));
    }

    /// <summary>
    /// Moves to the point.
    /// </summary>
    public void MoveTo(PointF point)
    {
        // The point is recorded before the subpath is ensured. No coordinates are added until a
        // drawing call follows.
        SetLastPoint(point);
        PathContainerHelpers.EnsureOpenSubpath(GetCurrentPath());
    }

    /// <summary>
    /// Moves to the point.
    /// </summary>
    public void MoveTo(float x, float y)
    {
        MoveTo(new PointF(x, y));
    }

    /// <summary>
    /// Fills the path.
    /// </summary>
    public void FillCurrentPath(FillMode fillMode)
    {
        FillPath(GetCurrentPath(), fillMode);
        ResetCurrentPath();
    }

    /// <summary>
    /// Fills the path.
    /// </summary>
    public void FillPath(CompositeShape path, FillMode fillMode)
    {
        // The brush is the state's current Color. All subpaths are closed, so open figures are
        // filled as closed ones.
        path.SetFillMode(fillMode);
        path.SetBrush(new SolidFill(Color));
        PathContainerHelpers.CloseAllSubpaths(path);
        RenderPath(path);
    }

    /// <summary>
    /// Renders the element.
    /// </summary>
    public void RenderPath(SceneNode element)
    {
        GetRenderTarget().DrawElement(element);
    }

    /// <summary>
    /// Resets the scope.
    /// </summary>
    public void ResetScope()
    {
        GetRenderTarget().EndClip();
    }

    /// <summary>
    /// Creates the stroke style from the pen.
    /// </summary>
    /// <returns></returns>
    public StrokeStyle CreateStrokeStyle()
    {
        PenSettings pen = Pen;
        // Only the absolute X scale is used. For example, width 2 under a scale of 3 gives a
        // stroke width of 6, and the miter limit is multiplied by the same factor.
        float scale = MatrixUtil.AbsValue(MatrixUtil.GetScaleX(CurrentTransform));
        float lineWidth = pen.LineWidth;
        StrokeStyle style = new StrokeStyle(new SolidFill(Color));
        style.SetLineJoin(pen.LineJoin);
        style.SetStartCap(pen.LineCap);
        style.SetEndCap(pen.LineCap);
        style.SetMiterLimit(pen.MiterLimit * scale);
        style.SetWidth(lineWidth * scale);
        float[] pattern = pen.Dash.Pattern;
        style.SetDashStyle(pattern.Length == 0 ? DashStyle.Solid : DashStyle.Custom);
        // The dash offset and pattern are divided by the unscaled width, with a zero width treated
        // as 1. The stroke width above has already been set from the original value.
        lineWidth = MatrixUtil.AbsValue(lineWidth) <= float.Epsilon ? 1f : lineWidth;
        style.SetDashOffset(pen.Dash.Offset / lineWidth);

        DashCap dashCap;
        // The dash cap follows the start cap: Round and Triangle map across, and any other cap
        // becomes Flat.
        switch (style.GetStartCap())
        {
            case LineCap.Round:
                dashCap = DashCap.Round;
                break;
            case LineCap.Triangle:
                dashCap = DashCap.Triangle;
                break;
            default:
                dashCap = DashCap.Flat;
                break;
        }
        style.SetDashCap(dashCap);

        if (pattern.Length != 0)
        {
            if (lineWidth != 1f)
            {
                // The array is cloned so that dividing never changes the pen's own pattern. For
                // example, width 2 turns [6, 3] into [3, 1.5] and an offset of 4 into 2.
                pattern = (float[])pattern.Clone();
                for (int i = 0; i < pattern.Length; i++)
                {
                    pattern[i] /= lineWidth;
                }
            }
            style.SetDashPattern(pattern);
        }

        return style;
    }

    /// <summary>
    /// Gets the copy with the given overprint flag.
    /// </summary>
    /// <returns></returns>
    public GraphicsState5 CopyStateWithOverprint(bool overprint)
    {
        // SetOverprint is private, so copying is the only way to get a state with a different
        // overprint flag.
        GraphicsState5 gs = CopyState();
        gs.SetOverprint(overprint);
        return gs;
    }

    /// <summary>
    /// Gets the copy.
    /// </summary>
    /// <returns></returns>
    public GraphicsState5 CopyState()
    {
        // The private constructor skips all defaults. Every member is set explicitly below.
        GraphicsState5 gs = new GraphicsState5();
        gs.SetRenderTarget(GetRenderTarget().CloneState());
        gs.SetOverprint(GetOverprint());
        // The clipping stack is shared by reference, so pushes and pops are seen by both states.
        gs.ClippingPathStack = this.ClippingPathStack;
        // The fields are written directly so the CurrentTransform setter does not rebuild the base
        // and effective transforms or remap the last point.
        gs.m_currentTransform = CurrentTransform?.bonw();
        gs.m_baseTransform = GetBaseTransform()?.bonw();
        gs.m_effectiveTransform = GetEffectiveTransform()?.bonw();
        gs.Pen = this.Pen?.Clone();
        gs.Font = this.Font?.CloneNode() as FontSpec2;
        gs.m_cachedBounds = this.m_cachedBounds;
        gs.SetCurrentPath(GetCurrentPath()?.Clone());
        gs.ClippingPath = this.ClippingPath?.Clone();
        gs.SetLastPoint(GetLastPoint());
        // This must follow SetLastPoint, which would otherwise overwrite the copied start point.
        gs.SetStartPoint(GetStartPoint());
        gs.Color = this.Color;
        // The colour plane arrays are shared by reference, not cloned.
        gs.BlackGeneration = this.BlackGeneration;
        gs.UnderColorRemoval = this.UnderColorRemoval;
        gs.RedColorTransfer = this.RedColorTransfer;
        gs.GreenColorTransfer = this.GreenColorTransfer;
        gs.BlueColorTransfer = this.BlueColorTransfer;
        gs.GrayColorTransfer = this.GrayColorTransfer;
        gs.SetSoftMask(this.GetSoftMask()?.CloneShallow());
        gs.SetLabel(this.GetLabel());
        gs.SetIsIsolated(this.GetIsIsolated());
        gs.SetIsKnockout(this.GetIsKnockout());

        return gs;
    }

    /// <summary>
    /// Clones this instance.
    /// </summary>
    /// <returns></returns>
    object ICloneable.Clone()
    {
        return CopyState();
    }

    /// <summary>
    /// Gets the default color plane.
    /// </summary>
    /// <returns></returns>
    private static ArrayValue GetDefaultColorPlane()
    {
        return new ArrayValue(Array.Empty<object>())
        {
            IsExecutable = true
        };
    }

    /// <summary>
    /// Replaces the text by the device's replacement mapping.
    /// </summary>
    /// <param name="text">The text.</param>
    /// <returns></returns>
    public string ApplyRenderProperties(string text)
    {
        Dictionary<string, string> replacements = GetTextReplacements();
        // A null or empty mapping returns the text unchanged.
        if (replacements != null && replacements.Count > 0)
        {
            foreach (KeyValuePair<string, string> pair in replacements)
            {
                // Replacements run one after another in dictionary order, so a later key can match
                // text produced by an earlier replacement.
                text = text.Replace(pair.Key, pair.Value);
            }
        }

        return text;
    }

    /// <summary>
    /// The device;
    /// </summary>
    private EpsRenderState m_renderTarget;
    private TransformMatrix m_currentTransform;
    private TransformMatrix m_baseTransform;
    private TransformMatrix m_effectiveTransform;
    private CompositeShape m_currentPath;

    private PointF? m_lastPoint;

    private PointF? m_startPoint;
    /// <summary>
    /// The cached bounds of the current path
    /// </summary>
    private RectangleF? m_cachedBounds;
    private NamedCloneable m_softMask;
    private string m_label;
    private bool m_fIsIsolated;
    private bool m_fIsKnockout;
    private bool m_fOverprint;
}
