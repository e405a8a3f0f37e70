/*
 * Keeps a drawing state (transform, clip, color, fill mode and the selected pen, brush, font and
 * group indices) in front of a CanvasRendererBase, and turns each public drawing call into a short
 * run of renderer calls. Most drawing methods first run PrepareState, which pushes the transform
 * if it changed and then the clip, then select brush and pen, then issue the primitive. The
 * transform methods and most clip methods only change local state and clear the applied flags, so
 * the renderer sees them on the next draw. Pens, brushes and fonts become indices through the
 * mapper and the renderer's GetOrAddIndex, and selection calls are skipped when the cached index
 * already matches.
 */
using ZenviNor;
using System;

internal abstract class RenderContextBase
{
    readonly CanvasRendererBase renderer;
    readonly ObjectMapperBase mapper;
    /// <summary>
    /// Pen and brush indices selected when a call draws without its own pen or brush; set once from
    /// the mapper in the constructor.
    /// </summary>
    readonly int defaultPenIndex;
    readonly int defaultBrushIndex;

    internal abstract Size GetCanvasSize();

    internal RenderContextBase(CanvasRendererBase a, ObjectMapperBase b)
    {
        renderer = a;
        mapper = b;
        defaultPenIndex = b.GetFirst();
        defaultBrushIndex = b.GetLast();
    }

    internal abstract DrawableElement CreateStateHandle();

    /// <summary>
    /// Null means no transform has been set; PrepareState hands it to renderer.DrawItem as is, null
    /// included.
    /// </summary>
    AffineMatrix7 transform;
    /// <summary>
    /// Null means unclipped, which GetClipBounds reports as an unbounded rectangle and ApplyClip
    /// answers with renderer.Restore.
    /// </summary>
    ShapeBuilder clip;
    Color color = Color.Empty;
    /// <summary>
    /// mode is the requested fill mode and appliedMode the one last sent through SetFillStyle; both
    /// start at -1, so nothing is sent until the two differ.
    /// </summary>
    int mode = -1;
    int appliedMode = -1;
    /// <summary>
    /// Cached selections, starting at -1; each Apply method compares against these and calls the
    /// renderer only when the index changes.
    /// </summary>
    int currentPenIndex = -1;
    int currentBrushIndex = -1;
    int currentFontIndex = -1;
    /// <summary>
    /// Cleared whenever the transform or clip changes, so the next PrepareState pushes the new
    /// state.
    /// </summary>
    bool transformApplied;
    bool clipApplied;
    int currentGroupIndex = -1;
    object tag;

    #region æ¸…ç†è·¯å¾„å’Œä¿¡æ¯

    public ShapeBuilder GetClip() {
        if (clip == null) return null;
        return clip.Clone();
    }

    /// <summary>
    /// The renderer receives the clip at once, while a clone is kept locally so later changes to
    /// the argument do not reach it; the flag is still cleared because the renderer's clip is not
    /// yet transformed by the current matrix.
    /// </summary>
    public void SetClip(ShapeBuilder a) {
        renderer.SetClip(a);
        clip = a.Clone();
        InvalidateClip();
    }


    public RectangleF GetClipBounds() {
        if (clip == null) {
            // A missing clip is reported as an unbounded rectangle, starting at half of
            // float.MinValue with width and height of float.MaxValue.
            return new RectangleF(float.MinValue / 2,float.MinValue / 2,float.MaxValue,float.MaxValue);
        }
        return LayerBoundsHelper.GetCombinedBounds(clip);
    }

    public Color GetColor() {
        return color;
    }

    /// <summary>
    /// The renderer call is skipped when the color is unchanged, but the field is always assigned.
    /// </summary>
    public void SetColor(Color a) {
        if (color != a) {
            renderer.SetStrokeStyle(a.ToArgb());
        }

        color = a;
    }

    internal object GetTag() {
        return tag;
    }

    internal void SetTag(object a) {
        tag = a;
    }

    internal CanvasRendererBase GetTarget() {
        return renderer;
    }

    protected int GetMode() {
        return mode;
    }

    protected void SetMode(int a) {
        mode = a;
    }
    #endregion

    #region ç»“å°¾
    public void Reset() {
        ResetState();
    }

    #endregion


    #region ç»˜åˆ¶å›¾å½¢çš„å‡½æ•°
    /// <summary>
    /// Selects the default brush, so only the given pen is used; the width goes to SetLineWidth
    /// before the renderer call.
    /// </summary>
    public void DrawArc(StrokeStyle3 a, Rectangle b, float c, float g) {
        PrepareState();
        ApplyDefaultBrush();
        ApplyPen(a);
        SetLineWidth(g);
        renderer.DrawRoundedRectangle(b, c, g);
    }

    public void DrawBezier(StrokeStyle3 a, Point b, Point c, Point g, Point i) {
        PrepareState();
        ApplyDefaultBrush();
        ApplyPen(a);
        renderer.DrawCurve(new Point[] { b, c, g, i });
    }

    /// <summary>
    /// Points come as a start point plus three per segment, so the length must leave remainder 1
    /// when divided by 3: 4 points give one segment, 7 give two, while 6 throws.
    /// </summary>
    public void DrawBeziers(StrokeStyle3 a, Point[] b) {
        if ((b.Length % 3) != 1) {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923685479));
        }
        PrepareState();
        ApplyDefaultBrush();
        ApplyPen(a);
        renderer.DrawCurve(b);
    }

    public void FillRectangle(StrokeStyle3 a, Rectangle b) {
        PrepareState();
        ApplyDefaultBrush();
        ApplyPen(a);
        renderer.DrawRectangle(b);
    }

    public void FillRectangle(ScalarBase a, Rectangle b) {
        PrepareState();
        ApplyBrush(a);
        ApplyDefaultPen();
        renderer.DrawRectangle(b);
    }

    /// <summary>
    /// Source and destination share one size taken from GetDpiX and GetDpiY, so the image is copied
    /// unscaled with its top-left at b; the unit is fixed to Pixel to pass the check below.
    /// </summary>
    public void DrawImage(RasterCanvas a, Point b) {
        var frame = new Rectangle(0, 0, a.GetDpiX(), a.GetDpiY());
        var area  = new Rectangle(b.X, b.Y, a.GetDpiX(), a.GetDpiY());
        DrawImage(a, area, frame, GraphicsUnit.Pixel);
    }
    
    /// <summary>
    /// Only GraphicsUnit.Pixel is accepted, and the unit is checked before the null test, so a null
    /// image with another unit still throws; c is passed to the renderer before b.
    /// </summary>
    public void DrawImage(RasterCanvas a, Rectangle b, Rectangle c, GraphicsUnit g) {
        if (g != GraphicsUnit.Pixel) {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923685574), ResourceStrings2.GetString(-923685617));
        }

        if (a == null) {
            return;
        }

        var img = RasterConverter.Convert(a);
        if (img == null) return;
        PrepareState();
        renderer.DrawImage(img,c,b);
    }

    /// <summary>
    /// The renderer gets the raw bytes first; only when TryDrawImage declines are they decoded, and
    /// the unit is checked only on that path. Stream and decoded image are both disposed after
    /// drawing.
    /// </summary>
    public void DrawImage(byte[] a, Rectangle b, GraphicsUnit c) {
        if (renderer.TryDrawImage(a, b)) {
            return;
        }
        using(var memory = new System.IO.MemoryStream(a)) 
        using (var rasterImage = (RasterCanvas)CadRasterImage2.Load(memory)) {
            DrawImage(rasterImage,b,rasterImage.GetBounds(),c);
        }
    }

    public void DrawLine(StrokeStyle3 a, int b, int c, int g, int i) {
        PrepareState();
        ApplyDefaultBrush();
        ApplyPen(a);
        renderer.MoveTo(b, c);
        renderer.LineTo(g, i);
    }

    public void DrawLine(StrokeStyle3 a, Point b, Point c) {
        DrawLine(a, b.X, b.Y, c.X, c.Y);
    }

    public void DrawPolyline(StrokeStyle3 a, Point[] b) {
        PrepareState();
        ApplyDefaultBrush();
        ApplyPen(a);
        renderer.FillPolygon(b, Rectangle.Empty);
    }


    /// <summary>
    /// Uses the default brush, while the overload below selects the given brush; both then select
    /// the group through ApplyGroup.
    /// </summary>
    public void DrawText(StrokeStyle3 a, GraphicGroup b) {
        PrepareState();
        ApplyDefaultBrush();
        ApplyPen(a);
        ApplyGroup(b);
        renderer.BeginPath();
    }

    public void DrawText(StrokeStyle3 a, ScalarBase b, GraphicGroup c) {
        PrepareState();
        ApplyBrush(b);
        ApplyPen(a);
        ApplyGroup(c);
        renderer.EndPath();
    }

    public void FillArc(StrokeStyle3 a, Rectangle b, float c, float g) {
        PrepareState();
        ApplyDefaultBrush();
        ApplyPen(a);
        SetLineWidth(g);
        renderer.FillRectangle(b, c, g);
    }

    public void FillArc(ScalarBase a, Rectangle b, float c, float g) {
        PrepareState();
        ApplyBrush(a);
        ApplyDefaultPen();
        SetLineWidth(g);
        renderer.FillRectangle(b, c, g);
    }

    public void DrawPolygon(StrokeStyle3 a, Point[] b) {
        PrepareState();
        ApplyDefaultBrush();
        ApplyPen(a);
        renderer.DrawPolygon(b, Rectangle.Empty);
    }

    public void FillPolygon(ScalarBase a, Point[] b) {
        FillPolygon(a, b, FlagKind3.None);
    }

    /// <summary>
    /// The flag is mapped to an index and passed to SetOpacity on every call, without the
    /// currentGroupIndex cache that ApplyGroup uses.
    /// </summary>
    public void FillPolygon(ScalarBase a, Point[] b, FlagKind3 c) {
        PrepareState();
        ApplyBrush(a);
        ApplyDefaultPen();
        renderer.SetOpacity(mapper.IndexOf(c));
        renderer.DrawPolygon(b, Rectangle.Empty);
    }

    public void DrawRectangle(StrokeStyle3 a, int b, int c, int g, int i) {
        PrepareState();
        ApplyDefaultBrush();
        ApplyPen(a);
        renderer.ClipToRectangle(new Rectangle(b, c, g, i));
    }

    public void DrawRectangle(StrokeStyle3 a, Rectangle b) {
        PrepareState();
        ApplyDefaultBrush();
        ApplyPen(a);
        renderer.ClipToRectangle(b);
    }

    public void FillRectangle2(ScalarBase a, Rectangle b) {
        PrepareState();
        ApplyBrush(a);
        ApplyDefaultPen();
        renderer.ClipToRectangle(b);
    }

    public void DrawString(string a, FontSpec b, Color c, int g, int i) {
        DrawString(a, b, c, g, i, 0f);
    }

    /// <summary>
    /// The color reaches the renderer as ARGB through SetTextAlign; the font is resolved and
    /// registered like pens and brushes, and its selection is cached in currentFontIndex.
    /// </summary>
    public void DrawString(string a, FontSpec b, Color c, int g, int i, float j) {
        PrepareState();
        renderer.SetTextAlign(c.ToArgb());
        var obj = mapper.Resolve(b);
        var num = renderer.GetOrAddIndex(obj);
        ApplyFont(num);
        renderer.DrawString(a, new Point(g, i), j);
    }

    #endregion

    #region æä¾›è·¯å¾„å’Œæˆªå–åŒºåŸŸæ“ä½œçš„å‡½æ•°

    /// <summary>
    /// With no clip yet, an empty ShapeBuilder is created first and the rectangle added to it
    /// through AddMask.
    /// </summary>
    public void IntersectClip(Rectangle a) {
        if (clip == null) {
            clip = new ShapeBuilder();
        }
        clip.AddMask(a);
        InvalidateClip();
    }

    public void IntersectClip(ShapeBuilder a) {
        if (clip == null) {
            clip = new ShapeBuilder();
        }

        clip.AddMaskShape(a);
        InvalidateClip();
    }

    /// <summary>
    /// With no clip, the rectangle itself becomes the clip; otherwise it is appended to the
    /// existing shape.
    /// </summary>
    public void UnionClip(RectangleF a) {
        if (clip == null) {
            clip = new ShapeBuilder(a);
        } else {
            clip.AppendRectangle(a);
        }
        InvalidateClip();
    }

    /// <summary>
    /// With no existing clip, a clone of the argument is stored, so later changes to it do not
    /// reach this context's clip.
    /// </summary>
    public void UnionClip(ShapeBuilder a) {
        if (clip == null) {
            clip = a.Clone();
        } else {
            clip.AppendShape(a);
        }
        InvalidateClip();
    }

    public void ResetClip() {
        clip = null;
        InvalidateClip();
    }
    #endregion     

    #region ä»¿å°„å˜æ¢ç›¸å…³çš„å‡½æ•°

    public void AddPath(AffineMatrix7 a) {
        AddPath(a, InsertMode.Prepend);
    }

    /// <summary>
    /// A null matrix is ignored. The first matrix is cloned rather than stored, and later ones are
    /// combined into the stored matrix in the order given by b, which is Prepend for the
    /// one-argument overload.
    /// </summary>
    public void AddPath(AffineMatrix7 a, InsertMode b) {
        if (a == null) {
            return;
        }

        if (transform != null) {
            transform.Multiply(a, b);
        } else {
            transform = DefaultSettings.CloneMatrix(a);
        }

        InvalidateTransform();
    }

    /// <summary>
    /// With no matrix yet, a new AffineMatrix7 is created before translating; the rotate and scale
    /// methods below start the same way.
    /// </summary>
    public void MoveTo(float a, float b) {
        if (transform != null) {
            transform.Translate(a, b);
        } else {
            transform = new AffineMatrix7();
            transform.Translate(a, b);
        }

        InvalidateTransform();
    }

    public void MoveTo(float a, float b, InsertMode c) {
        if (transform != null) {
            transform.Translate(a, b, c);
        } else {
            transform = new AffineMatrix7();
            transform.Translate(a, b, c);
        }

        InvalidateTransform();
    }

    public void AddArc(float a) {
        if (transform == null) {
            transform = new AffineMatrix7();
        }

        transform.Rotate(a);
        InvalidateTransform();
    }

    public void AddArc(float a, PointF b, InsertMode c) {
        if (transform == null) {
            transform = new AffineMatrix7();
        }

        transform.RotateAt(a, b, c);
        InvalidateTransform();
    }

    public void LineTo(float a, float b) {
        if (transform == null) {
            transform = new AffineMatrix7();
        }

        transform.Scale(a, b);
        InvalidateTransform();
    }

    public void LineTo(float a, float b, InsertMode c) {
        if (transform == null) {
            transform = new AffineMatrix7();
        }

        transform.Scale(a, b, c);
        InvalidateTransform();
    }

    /// <summary>
    /// Returns a clone, so callers cannot change the stored matrix without going through SetPath.
    /// </summary>
    public AffineMatrix7 GetPath() {
        if (transform == null) {
            return null;
        }

        return DefaultSettings.CloneMatrix(transform);
    }

    public void SetPath(AffineMatrix7 a) {
        transform = a != null ? DefaultSettings.CloneMatrix(a) : null;
        InvalidateTransform();
    }
    #endregion
    /// <summary>
    /// Does nothing here; a derived context may override it to pass the width on.
    /// </summary>
    internal virtual void SetLineWidth(float a) { }

    private void SetBrushIndex(int a) {
        if (currentBrushIndex != a) {
            currentBrushIndex = a;
            renderer.SetFontSize(a);
        }
    }

    private void UpdateBrushPriority(int a) {
        if (a > -1) {
            renderer.UpdatePriority(a);
        }
    }

    private void ApplyBrush(ScalarBase a) {
        var obj = mapper.Resolve(a);
        var num = renderer.GetOrAddIndex(obj);
        if (currentBrushIndex != num) {
            currentBrushIndex = num;
            renderer.SetFontSize(num);
        }

        ApplyMaterial(a);
    }

    /// <summary>
    /// Only asks the renderer to update the priority of a resolved index that differs from the
    /// selected one; the selection itself is not changed.
    /// </summary>
    private void RefreshBrush(ScalarBase a) {
        var obj = mapper.Resolve(a);
        var num = renderer.GetOrAddIndex(obj);
        if (currentBrushIndex != num) {
            renderer.UpdatePriority(num);
        }
    }

    private void ApplyDefaultBrush() {
        if (currentBrushIndex != defaultBrushIndex) {
            currentBrushIndex = defaultBrushIndex;
            renderer.SetFontSize(defaultBrushIndex);
        }
    }

    private void SetPenIndex(int a) {
        if (currentPenIndex != a) {
            currentPenIndex = a;
            renderer.SetFontSize(a);
        }
    }

    private void UpdatePenPriority(int a) {
        if (a > -1) {
            renderer.UpdatePriority(a);
        }
    }

    /// <summary>
    /// A null pen falls back to the default pen and skips ApplyMaterial; otherwise the pen's source
    /// is checked for a material.
    /// </summary>
    private void ApplyPen(StrokeStyle3 a) {
        if (a != null) {
            var obj = mapper.Resolve(a);
            var num = renderer.GetOrAddIndex(obj);
            if (currentPenIndex != num) {
                currentPenIndex = num;
                renderer.SetFontSize(num);
            }

            ApplyMaterial(a.GetSource());
        } else {
            ApplyDefaultPen();
        }
    }

    private void ApplyDefaultPen() {
        if (currentPenIndex != defaultPenIndex) {
            currentPenIndex = defaultPenIndex;
            renderer.SetFontSize(defaultPenIndex);
        }
    }

    private void ApplyFont(int a) {
        if (currentFontIndex != a) {
            renderer.SetFontSize(a);
            currentFontIndex = a;
        }
    }

    private void UpdateFontPriority(int a) {
        if (a > -1) {
            renderer.UpdatePriority(a);
        }
    }

    /// <summary>
    /// Only a MaterialStyle has an effect: its diffuse color goes through SetColor, and the
    /// requested mode is sent once per change.
    /// </summary>
    private void ApplyMaterial(ScalarBase a) {
        MaterialStyle b;
        if ((b = a as MaterialStyle) != null) {
            if (color != b.GetDiffuseColor()) {
                SetColor(b.GetDiffuseColor());
            }

            if (appliedMode != mode) {
                appliedMode = mode;
                renderer.SetFillStyle(mode);
            }
        }
    }

    /// <summary>
    /// The opacity index is cached, but the group's transform is passed to the renderer on every
    /// call.
    /// </summary>
    private void ApplyGroup(GraphicGroup a) {
        var num = mapper.IndexOf(a.GetRoot());
        if (num != currentGroupIndex) {
            renderer.SetOpacity(num);
            currentGroupIndex = num;
        }

        renderer.ApplyTransform(a);
    }

    /// <summary>
    /// Pushing a new transform clears clipApplied, because the clip sent to the renderer is
    /// transformed by that matrix and must be rebuilt.
    /// </summary>
    private void PrepareState() {
        if (!transformApplied) {
            renderer.DrawItem(transform);
            transformApplied = true;
            clipApplied = false;
        }

        ApplyClip(transform);
    }

    private void ApplyClip(AffineMatrix7 a) {
        if (!clipApplied) {
            if (clip == null) {
                renderer.Restore();
                clipApplied = true;
            } else {
                // The stored clip is cloned only when a non-identity matrix will be applied, so
                // ApplyTransform never changes the stored clip; with a null or identity matrix it
                // is passed directly.
                var obj = a == null || DefaultSettings.IsIdentity(a) ? clip : clip.Clone();
                if (a != null && !DefaultSettings.IsIdentity(a)) {
                    obj.ApplyTransform(a);
                }

                renderer.SetClip(obj);
            }
        }
    }

    private void InvalidateClip() {
        clipApplied = false;
    }

    /// <summary>
    /// Both flags are cleared because the clip given to the renderer depends on the transform.
    /// </summary>
    private void InvalidateTransform() {
        transformApplied = false;
        clipApplied = false;
    }

    /// <summary>
    /// The cached indices become -2 rather than the initial -1, so the next selection of any index
    /// other than -2, -1 included, is sent again. mode and tag keep their values, and with
    /// appliedMode back at -1 any other mode is resent.
    /// </summary>
    private void ResetState() {
        transform = null;
        clip = null;
        color = Color.Empty;
        appliedMode = -1;
        currentPenIndex = -2;
        currentBrushIndex = -2;
        currentFontIndex = -2;
        transformApplied = false;
        clipApplied = false;
        currentGroupIndex = -1;
        renderer.Reset();
    }
}
