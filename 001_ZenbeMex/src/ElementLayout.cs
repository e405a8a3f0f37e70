/// <summary>
/// Measures a chart text element from its data source and places it inside a GroupShape4 frame. The
/// constructor insets the given area, creates an empty frame and loads content when aeoj() allows
/// it. Width and height are measured lazily on first request, and measuring is also what adds the
/// rendered text to the frame. Relayout resets the frame transform, then positions the frame from
/// the stored bounds when a layout style exists or defers to the subclass's ArrangeContent. The
/// frame joins the host only when bwox() is positive.
/// </summary>
internal abstract class ElementLayout
{
    private System.Drawing.RectangleF bounds;

    private GroupShape4 frame;

    private readonly ChartContext host;

    internal ShapeContent content;

    internal readonly ChartAxisFlags dataSource;

    internal abstract void ArrangeContent(System.Drawing.RectangleF plotArea, System.Drawing.RectangleF innerArea);

    /// <summary>
    /// NaN means not yet measured. Either getter runs MeasureContent, which sets both sizes, so a
    /// single measurement serves width and height.
    /// </summary>
    private float cachedHeight = float.NaN;

    private float cachedWidth = float.NaN;

    protected ElementLayout(ChartAxisFlags source, ChartContext context, System.Drawing.RectangleF area)
    {
        host = context;
        dataSource = source;
        // GetStyle and GetHost read fields assigned just above, so those two assignments must stay
        // ahead of this call.
        SetBounds(ChartRenderHelper.ApplyPlotInsets(area, GetStyle(), GetHost()));
        SetFrame(new GroupShape4(null));
        LoadContent();
    }

    internal void Relayout(System.Drawing.RectangleF plotArea, System.Drawing.RectangleF innerArea)
    {
        PlaceContent(plotArea, innerArea);
        if (GetFrame().bwox() > 0)
        {
            GetHost().bmel().bwow((LayoutNode2)GetFrame());
        }
    }

    internal void Transform(float dx, float dy)
    {
        if (GetFrame().aifb() == null)
        {
            // Creates a matrix when none is set so the translation has something to apply to;
            // Prepend stacks it with earlier translations.
            GetFrame().aifb(new AffineMatrix());
        }
        GetFrame().aifb().Translate(dx, dy, System.Drawing.Drawing2D.MatrixOrder.Prepend);
    }

    internal virtual BorderSet6 CreateOptions()
    {
        BorderSet6 options = new BorderSet6();
        options.ebar(GetHost().bmem().dccq().bjly());
        return options;
    }

    private void PlaceContent(System.Drawing.RectangleF plotArea, System.Drawing.RectangleF innerArea)
    {
        // A fresh matrix replaces the old one, so repeated Relayout calls do not pile up
        // translations from earlier placements or Transform calls.
        GetFrame().aifb(new AffineMatrix());
        if (GetStyle() != null)
        {
            PositionFromLayout();
            return;
        }
        ArrangeContent(plotArea, innerArea);
    }

    private void PositionFromLayout()
    {
        // Keeps the measured element inside the host size, and reading the cached sizes may
        // trigger measurement. Example: host width 500, measured width 120 and bounds X 450 give x
        // = 380.
        float maxX = GetHost().bmep().Width - GetCachedWidth();
        float maxY = GetHost().bmep().Height - GetCachedHeight();
        float x = GetBounds().X > maxX ? maxX : GetBounds().X;
        float y = GetBounds().Y > maxY ? maxY : GetBounds().Y;
        GetFrame().aifb().Translate(x, y, System.Drawing.Drawing2D.MatrixOrder.Prepend);
    }

    private void LoadContent()
    {
        if (!dataSource.aeoj())
        {
            return;
        }
        content = dataSource.aeog();
    }

    private void MeasureContent()
    {
        // With no content both sizes become 0. They are then no longer NaN, so no further
        // measurement is attempted.
        if (content == null)
        {
            cachedWidth = 0f;
            cachedHeight = 0f;
            return;
        }
        BorderSet6 options = CreateOptions();
        float maxWidth = GetMaxTextWidth();
        RenderContext5 context = new RenderContext5(GetPart().edfo(), GetPart().edfm(), options, GetHost().bmem().dccq().bjmb(), GetHost().bmem().dccu(), maxWidth);
        FontInstance text = FontInstance.dygw(content, context, GetHost(), System.Drawing.RectangleF.Empty, 38100f, 38100f, 19050f, 19050f);
        // The rendered text becomes part of the frame here, so the frame stays empty until a size
        // is first requested.
        GetFrame().bwow((LayoutNode2)text.dygy());
        cachedWidth = (float)text.dygz().Size.Width;
        cachedHeight = (float)text.dygz().Size.Height;
    }

    private float GetMaxTextWidth()
    {
        System.Drawing.SizeF size = GetHost().bmep();
        // The limit is 0.795 or 0.2 of the host width, depending on IsFixedKind, plus two
        // paddings; UseFullWidth switches it to 0.82 of the host height. Example: a 600 by 400
        // host, a fixed kind and padding 5 give 487, and the vertical case gives 328.
        float width = size.Width * (IsFixedKind() ? 0.795f : 0.2f) +GetPadding() * 2f;
        size = GetHost().bmep();
        float height = size.Height * 0.82f;
        width = UseFullWidth() ? height : width;
        return width;
    }

    private double GetTextRotation()
    {
        if (GetPart() == null)
        {
            return 0d;
        }
        // With no edfn() or a kind of 0, the rotation comes from edfo() alone. Otherwise
        // edfo().duzo() is first passed to the drawing's dhka().bxlm, and the rotation is read
        // back from dhka().
        if (GetPart().edfn() == null || (int)GetPart().edfn().GetKind() == 0)
        {
            return GetPart().edfo().duzo().bxme().bpac();
        }
        GetPart().edfn().GetDrawing().dhka().bxlm(GetPart().edfo().duzo());
        return GetPart().edfn().GetDrawing().dhka().bxme().bpac();
    }

    internal virtual bool UseFullWidth()
    {
        return ChartRenderHelper.IsVerticalAngle(GetTextRotation()) || HasVerticalText();
    }

    private bool HasVerticalText()
    {
        if (GetPart().edfn() == null || GetPart().edfn().GetDrawing() == null)
        {
            return false;
        }
        GetPart().edfn().GetDrawing().dhka().bxlm(GetPart().edfo().duzo());
        // Read after the same bxlm call as in GetTextRotation; any non-zero bxmk() counts as
        // vertical text.
        return GetPart().edfn() != null && GetPart().edfn().GetDrawing() != null && (uint)(int)GetPart().edfn().GetDrawing().dhka().bxmk() != 0u;
    }

    internal ChartLayoutData GetStyle()
    {
        if (GetPart() == null)
        {
            return null;
        }
        return GetPart().edfl();
    }

    internal ChartAxisData GetPart()
    {
        return dataSource.aeoh();
    }

    internal float GetCachedWidth()
    {
        if (float.IsNaN(cachedWidth))
        {
            MeasureContent();
        }
        return cachedWidth;
    }

    internal float GetCachedHeight()
    {
        if (float.IsNaN(cachedHeight))
        {
            MeasureContent();
        }
        return cachedHeight;
    }

    internal virtual float GetBottomPadding()
    {
        // A pending break means the element adds no bottom space; otherwise it adds its measured
        // height.
        if (!HasPendingBreak())
        {
            return GetCachedHeight();
        }
        return 0f;
    }

    internal virtual bool IsAvailable()
    {
        return GetPart() != null && GetPart().edfh();
    }

    internal AxisKind GetKind()
    {
        return dataSource.aeoi();
    }

    internal string GetName()
    {
        return dataSource.aeoh().edfc();
    }

    internal bool HasPendingBreak()
    {
        return GetHost().bmeq().dyoc().ejyy().fblv() != null && !GetHost().bmeq().dyoc().ejyy().fblv().cwcd();
    }

    internal bool IsFixedKind()
    {
        // Kinds 0 and 1 count as fixed and get the wider 0.795 factor in GetMaxTextWidth.
        return (int)GetKind() == 0 || GetKind() == (AxisKind)1;
    }

    internal float GetPadding()
    {
        return GetHost().bmem().dcbr;
    }

    internal System.Drawing.RectangleF GetBounds()
    {
        return bounds;
    }

    internal void SetBounds(System.Drawing.RectangleF value)
    {
        bounds = value;
    }

    internal GroupShape4 GetFrame()
    {
        return frame;
    }

    internal void SetFrame(GroupShape4 value)
    {
        frame = value;
    }

    internal ChartContext GetHost()
    {
        return host;
    }
}
