/*
 * Holds one drawable element's geometry (position, size, an angle kept in 0..360), border, text
 * settings and a two-level type (ElementKind4, and ShapeKind2 when the kind is Custom), and paints
 * it by handing itself to an ItemPainter method. Two bounding rectangles, a render box and a
 * layout box, are computed lazily on first request by nearly identical per-kind rules and then
 * cached behind their own flags. Execute is the main entry: it asks HasVisibleArea, which computes
 * the render box, then calls Render with the offset step on, using the Canvas stored by
 * SetHandler. A Group renders each child in turn, either by recursing into the child's Render or,
 * for a rasterized child, by writing the child's image to PNG and drawing that picture into the
 * child's box. The constructor must run first because it creates the Layout and Border objects
 * that the bounds code reads without null checks.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;

/// <summary>
/// Represents a general shape which can be draw on Graphics.
/// </summary>
internal sealed class ElementContext : ChangeObserver
{
    [Tracked]
    private Host2 host;
    /// <summary>
    /// Set only by the constructor and exposed read-only through Kind; it picks the branch in
    /// Render and in both bounds computations.
    /// </summary>
    private ElementKind4 kind;
    private float width;
    private float height;
    private float x;
    private float y;
    /// <summary>
    /// Written only through the Angle setter, which folds any input into 0..360, so the bounds
    /// rules can treat "Angle &gt; 0" and "Angle != 0" as the same test.
    /// </summary>
    private int angle;
    private CellFormat4 layout;
    /// <summary>
    /// Created in the constructor; its nzt() value is added to widths and heights and used for
    /// inflation in nearly every bounds rule, and nzn() being true makes InflateByBorder return the
    /// rectangle unchanged.
    /// </summary>
    private LineStyleInfo border;
    /// <summary>
    /// Has no initializer, so it is null until the Style setter is called.
    /// </summary>
    private Fill2 style;
    private float marginLeft;
    private float marginTop;
    private float marginRight;
    private float marginBottom;
    private ItemOptions container;
    private Hit contentList;
    /// <summary>
    /// Render reads this in the Custom fallback: a separator is painted only when it is non-null
    /// and GetItems() returns a non-empty collection.
    /// </summary>
    private ItemsHolder templateInfo;
    private Margins decorationInfo;
    private BindingInfo binding;
    private int index;
    /// <summary>
    /// isVisible and isEnabled start false because they have no initializer; Execute decides on
    /// geometry alone and never reads either flag.
    /// </summary>
    private bool isVisible;
    private bool isEnabled;
    private int depth;
    private int order;
    private int priority;
    [Tracked]
    internal ElementContext group;
    internal bool isHidden;
    /// <summary>
    /// Read by a parent Group's Render: when true the child is drawn from its image field as a PNG
    /// picture instead of through its own Render.
    /// </summary>
    internal bool isRasterized;
    internal bool isLocked;
    [Tracked]
    internal ChartItem image;
    [Tracked]
    internal CellData shape;
    /// <summary>
    /// Cached result of ComputeRenderBounds; besides that method, OffsetByRenderBounds is the only
    /// member here that moves it.
    /// </summary>
    private System.Drawing.RectangleF renderBounds;
    /// <summary>
    /// Marks the render bounds as computed; the layout bounds keep their own flag. No member here
    /// clears them. Changing X, Y, Width, Height, Angle or Border afterwards does not refresh
    /// either rectangle.
    /// </summary>
    private bool boundsComputed;
    /// <summary>
    /// Tested by GetLayoutBounds and EnsureLayoutBounds and set only at the end of
    /// ComputeLayoutBounds; the internal layoutBounds field can still be written directly by other
    /// code without touching this flag.
    /// </summary>
    private bool layoutBoundsComputed;
    /// <summary>
    /// Passed, with zoom and Angle, to GetArrowPolygonBounds when a Custom Highlight element is
    /// rotated.
    /// </summary>
    internal ValueList measurer;
    private ShapeKind2 elementType;
    private int row;
    private int column;
    private int gap;
    private int spacing;
    private float ascent;
    private float descent;
    /// <summary>
    /// Null until SetHandler is called; Execute passes it straight to Render, whose painters
    /// receive it as the canvas.
    /// </summary>
    private Canvas handler;
    /// <summary>
    /// Besides being reported by IsPaused, this flag keeps Frame and Picture bounds from being
    /// widened for rotation, and a Group copies it onto each rasterized child's image before
    /// writing it.
    /// </summary>
    private bool paused;
    /// <summary>
    /// Copied by a Group onto each rasterized child's image (bwod) before the image is written;
    /// nothing else here reads it.
    /// </summary>
    private bool cancelled;
    private System.Drawing.Font font = CanvasPainter.DefaultLabelFont;
    private System.Drawing.Color foreColor = System.Drawing.Color.Black;
    private AutoFitMode horizontalAlign = AutoFitMode.Center;
    private AutoFitMode verticalAlign = AutoFitMode.Middle;
    private TextRotation wrap = TextRotation.Horizontal;
    private bool isInteractive = true;
    private string text = string.Empty;
    /// <summary>
    /// Only a getter is exposed, so the list object is fixed for the element's lifetime, though its
    /// contents can still be changed by callers.
    /// </summary>
    private System.Collections.ArrayList items = new System.Collections.ArrayList();
    private System.Drawing.PointF origin = System.Drawing.PointF.Empty;
    private System.Collections.IList entries = new System.Collections.ArrayList();
    private System.Collections.IList rows = new System.Collections.ArrayList();
    private string name = string.Empty;
    private System.Drawing.RectangleF baseBounds = new System.Drawing.RectangleF(0, 0, 0, 0);

    /// <summary>
    /// Starts at 1 and is read here only as the zoom argument to GetArrowPolygonBounds for rotated
    /// Highlight elements.
    /// </summary>
    internal int zoom = 1;
    /// <summary>
    /// Every entry must be an ElementContext, since Render casts each one; entries are painted in
    /// index order, so later children are drawn after earlier ones.
    /// </summary>
    internal System.Collections.ArrayList children = new System.Collections.ArrayList();
    internal System.Drawing.PointF anchor = System.Drawing.PointF.Empty;
    internal System.Drawing.PointF pivot = System.Drawing.PointF.Empty;
    /// <summary>
    /// Cache filled by ComputeLayoutBounds and returned by GetLayoutBounds; being internal, it can
    /// also be set from outside this class.
    /// </summary>
    internal System.Drawing.RectangleF layoutBounds = new System.Drawing.RectangleF(0, 0, 0, 0);
    internal bool autoLayout = true;

    /// <summary>
    /// Creates a new instance of the shape class.
    /// </summary>
    public ElementContext(Host2 host, ElementKind4 kind)
    {
        this.host = host;
        this.kind = kind;

        // Both objects receive this element as their argument, and border must be non-null
        // afterwards because the bounds rules call border.nzt() directly; assigning null through
        // the Border setter would make those calls throw.
        layout = new CellFormat4(this);
        border = new LineStyleInfo(this);
    }

    public void Render(Canvas canvas, bool applyOffset)
    {
        // The render box must exist before the offset step, because OffsetByRenderBounds measures
        // X and Y against it.
        if (!boundsComputed)
        {
            ComputeRenderBounds();
        }

        // Execute passes true; a Group passes false when it renders its children, so only the
        // top-level element has its X and Y moved.
        if (applyOffset)
        {
            OffsetByRenderBounds();
        }

        // Only Custom leaves this switch and goes on to the ElementType switch below; any kind not
        // listed returns here without painting anything.
        switch (Kind)
        {
            case ElementKind4.Group:
                // The group's rotation matrix is applied when the shape reports a positive
                // normalized rotation or either alcw() or alcx() is true; the matrix is disposed
                // as soon as lpn has received it.
                if (shape.GetNormalizedRotation() > 0d || shape.alcw() || shape.alcx())
                {
                    using (Matrix matrix = ItemPainter.BuildRotationMatrix(this))
                    {
                        canvas.lpn(matrix);
                    }
                }

                for (int i = 0; i < children.Count; i++)
                {
                    // The GraphicsState returned by lpx before each child is handed back to lpn
                    // after that child, whichever branch drew it.
                    GraphicsState state = canvas.lpx();
                    ElementContext child = (ElementContext)children[i];
                    // A rasterized child is drawn as a bitmap made from its image field; any other
                    // child paints itself recursively.
                    if (child.isRasterized)
                    {
                        ChartItem item = child.image;
                        // The group's own paused and cancelled flags, not the child's, are pushed
                        // onto the child's image before it is written.
                        item.bwoc = IsPaused();
                        item.bwod = IsCancelled();
                        using (MemoryStream stream = new MemoryStream())
                        {
                            // bwou writes the image into the memory stream in PNG format; the
                            // stream length is then checked to see whether anything was produced.
                            item.bwou(stream, ImageFormatCode.Png);
                            // An empty stream is skipped, because Image.FromStream throws
                            // ArgumentException when given no image data.
                            if (stream.Length > 0L)
                            {
                                // The picture is disposed inside the stream's using block, so the
                                // stream outlives the image, as Image.FromStream requires.
                                using (Image picture = Image.FromStream(stream))
                                {
                                    // A picture with zero width or height is skipped rather than
                                    // drawn.
                                    if (picture.Width > 0 && picture.Height > 0)
                                    {
                                        // The whole picture, measured in pixels, is the source; it
                                        // is scaled into the child's plain box from GetBox, not
                                        // into its render box, so border inflation does not
                                        // enlarge the drawn area.
                                        RectangleF source = new RectangleF(0f, 0f, picture.Width, picture.Height);
                                        canvas.lpn(picture, child.GetBox(), source, GraphicsUnit.Pixel);
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // Children are rendered without the offset step, so their X and Y stay as
                        // they are; a child that is itself a Group recurses again.
                        child.Render(canvas, false);
                    }

                    canvas.lpn(state);
                }
                return;
            case ElementKind4.Caption:
                ItemPainter.PaintCaption(canvas, this);
                return;
            case ElementKind4.BorderedCell:
                ItemPainter.PaintBorderedCell(canvas, this);
                return;
            case ElementKind4.Frame:
                // A Frame whose element type is RowHeader gets the row header painter; every other
                // Frame gets the corner painter.
                if (ElementType == ShapeKind2.RowHeader)
                {
                    ItemPainter.PaintRowHeader(canvas, this);
                    return;
                }
                ItemPainter.PaintFrameCorner(canvas, this);
                return;
            case ElementKind4.Pie:
                ItemPainter.PaintPieBackground(canvas, this);
                return;
            case ElementKind4.Tooltip:
                ItemPainter.PaintTooltip(canvas, this);
                return;
            case ElementKind4.Tab:
                ItemPainter.PaintTabFrame(canvas, this);
                return;
            case ElementKind4.CheckBox:
                ItemPainter.PaintCheckBox(canvas, this);
                return;
            case ElementKind4.RadioButton:
                ItemPainter.PaintRadioButton(canvas, this);
                return;
            case ElementKind4.ListBox:
                ItemPainter.PaintListBox(canvas, this);
                return;
            case ElementKind4.DropDown:
                ItemPainter.PaintDropArrow(canvas, this);
                return;
            case ElementKind4.OutlinedText:
                ItemPainter.PaintOutlinedText(canvas, this);
                return;
            case ElementKind4.ArrowConnector:
                ItemPainter.PaintArrowConnector(canvas, this);
                return;
            case ElementKind4.Chrome:
                ItemPainter.PaintWindowChrome(canvas, this);
                return;
            case ElementKind4.SpinButton:
                ItemPainter.PaintSpinButtons(canvas, this);
                return;
            case ElementKind4.Picture:
                ItemPainter.PaintPictureItem(canvas, this);
                return;
            case ElementKind4.Image:
                ItemPainter.PaintImageItem(canvas, this);
                return;
            case ElementKind4.Separator:
                ItemPainter.PaintSeparator(canvas, this);
                return;
            case ElementKind4.WindowFrame:
                ItemPainter.PaintWindowFrame(canvas, this);
                return;
            // Custom is the only kind that reaches the ElementType switch below.
            case ElementKind4.Custom:
                break;
            default:
                return;
        }

        // Several element types share painters: BorderedCell and BorderedBlock both use
        // PaintBorderedCell, Pen and Pencil both use PaintPenIcon, and Caption uses the same
        // painter as the Caption kind.
        switch (ElementType)
        {
            case ShapeKind2.BorderedCell:
                ItemPainter.PaintBorderedCell(canvas, this);
                return;
            case ShapeKind2.BorderedBlock:
                ItemPainter.PaintBorderedCell(canvas, this);
                return;
            case ShapeKind2.Fire:
                ItemPainter.PaintFireIcon(canvas, this);
                return;
            case ShapeKind2.Drop:
                ItemPainter.PaintDropIcon(canvas, this);
                return;
            case ShapeKind2.Highlight:
                ItemPainter.PaintHighlight(canvas, this);
                return;
            case ShapeKind2.CursorBar:
                ItemPainter.PaintCursorBar(canvas, this);
                return;
            case ShapeKind2.Selection:
                ItemPainter.PaintSelection(canvas, this);
                return;
            case ShapeKind2.HoverFrame:
                ItemPainter.PaintHoverFrame(canvas, this);
                return;
            case ShapeKind2.FocusRing:
                ItemPainter.PaintFocusRing(canvas, this);
                return;
            case ShapeKind2.DropShadow:
                ItemPainter.PaintDropShadow(canvas, this);
                return;
            case ShapeKind2.Glow:
                ItemPainter.PaintGlow(canvas, this);
                return;
            case ShapeKind2.ToolbarGrip:
                ItemPainter.PaintToolbarGrip(canvas, this);
                return;
            case ShapeKind2.StatusDot:
                ItemPainter.PaintStatusDot(canvas, this);
                return;
            case ShapeKind2.ProgressFill:
                ItemPainter.PaintProgressFill(canvas, this);
                return;
            case ShapeKind2.ProgressTrack:
                ItemPainter.PaintProgressTrack(canvas, this);
                return;
            case ShapeKind2.TickMarks:
                ItemPainter.PaintTickMarks(canvas, this);
                return;
            case ShapeKind2.ScaleLabels:
                ItemPainter.PaintScaleLabels(canvas, this);
                return;
            case ShapeKind2.TrackThumb:
                ItemPainter.PaintTrackThumb(canvas, this);
                return;
            case ShapeKind2.KnobCap:
                ItemPainter.PaintKnobCap(canvas, this);
                return;
            case ShapeKind2.Needle:
                ItemPainter.PaintNeedle(canvas, this);
                return;
            case ShapeKind2.Sparkline:
                ItemPainter.PaintSparkline(canvas, this);
                return;
            case ShapeKind2.Histogram:
                ItemPainter.PaintHistogram(canvas, this);
                return;
            case ShapeKind2.PieSlice:
                ItemPainter.PaintPieSlice(canvas, this);
                return;
            case ShapeKind2.Doughnut:
                ItemPainter.PaintDoughnut(canvas, this);
                return;
            case ShapeKind2.GaugeArc:
                ItemPainter.PaintGaugeArc(canvas, this);
                return;
            case ShapeKind2.RadarGrid:
                ItemPainter.PaintRadarGrid(canvas, this);
                return;
            case ShapeKind2.Bubble:
                ItemPainter.PaintBubble(canvas, this);
                return;
            case ShapeKind2.Callout:
                ItemPainter.PaintCallout(canvas, this);
                return;
            case ShapeKind2.SpeechTail:
                ItemPainter.PaintSpeechTail(canvas, this);
                return;
            case ShapeKind2.TabStrip:
                ItemPainter.PaintTabStrip(canvas, this);
                return;
            case ShapeKind2.MenuBar:
                ItemPainter.PaintMenuBar(canvas, this);
                return;
            case ShapeKind2.MenuItem:
                ItemPainter.PaintMenuItem(canvas, this);
                return;
            case ShapeKind2.IconFrame:
                ItemPainter.PaintIconFrame(canvas, this);
                return;
            case ShapeKind2.SubmenuArrow:
                ItemPainter.PaintSubmenuArrow(canvas, this);
                return;
            case ShapeKind2.Thumbnail:
                ItemPainter.PaintThumbnail(canvas, this);
                return;
            case ShapeKind2.Placeholder:
                ItemPainter.PaintPlaceholder(canvas, this);
                return;
            case ShapeKind2.Watermark:
                ItemPainter.PaintWatermark(canvas, this);
                return;
            case ShapeKind2.Overlay:
                ItemPainter.PaintOverlay(canvas, this);
                return;
            case ShapeKind2.Mask:
                ItemPainter.PaintMask(canvas, this);
                return;
            case ShapeKind2.RuledLines:
                ItemPainter.PaintRuledLines(canvas, this);
                return;
            case ShapeKind2.GridCells:
                ItemPainter.PaintGridCells(canvas, this);
                return;
            case ShapeKind2.ColumnHeader:
                ItemPainter.PaintColumnHeader(canvas, this);
                return;
            case ShapeKind2.RowHeader:
                ItemPainter.PaintRowHeader(canvas, this);
                return;
            case ShapeKind2.SortArrow:
                ItemPainter.PaintSortArrow(canvas, this);
                return;
            case ShapeKind2.Filter:
                ItemPainter.PaintFilterIcon(canvas, this);
                return;
            case ShapeKind2.Lock:
                ItemPainter.PaintLockIcon(canvas, this);
                return;
            case ShapeKind2.Warning:
                ItemPainter.PaintWarningIcon(canvas, this);
                return;
            case ShapeKind2.Error:
                ItemPainter.PaintErrorIcon(canvas, this);
                return;
            case ShapeKind2.Info:
                ItemPainter.PaintInfoIcon(canvas, this);
                return;
            case ShapeKind2.Question:
                ItemPainter.PaintQuestionIcon(canvas, this);
                return;
            case ShapeKind2.Play:
                ItemPainter.PaintPlayIcon(canvas, this);
                return;
            case ShapeKind2.Pause:
                ItemPainter.PaintPauseIcon(canvas, this);
                return;
            case ShapeKind2.Stop:
                ItemPainter.PaintStopIcon(canvas, this);
                return;
            case ShapeKind2.Record:
                ItemPainter.PaintRecordIcon(canvas, this);
                return;
            case ShapeKind2.Refresh:
                ItemPainter.PaintRefreshIcon(canvas, this);
                return;
            case ShapeKind2.Search:
                ItemPainter.PaintSearchIcon(canvas, this);
                return;
            case ShapeKind2.Home:
                ItemPainter.PaintHomeIcon(canvas, this);
                return;
            case ShapeKind2.Save:
                ItemPainter.PaintSaveIcon(canvas, this);
                return;
            case ShapeKind2.Print:
                ItemPainter.PaintPrintIcon(canvas, this);
                return;
            case ShapeKind2.Bevel:
                ItemPainter.PaintBevel(canvas, this);
                return;
            case ShapeKind2.Pin:
                ItemPainter.PaintPinIcon(canvas, this);
                return;
            case ShapeKind2.Book:
                ItemPainter.PaintBookIcon(canvas, this);
                return;
            case ShapeKind2.Folder:
                ItemPainter.PaintFolderIcon(canvas, this);
                return;
            case ShapeKind2.File:
                ItemPainter.PaintFileIcon(canvas, this);
                return;
            case ShapeKind2.ImageIcon:
                ItemPainter.PaintImageIcon(canvas, this);
                return;
            case ShapeKind2.ChartIcon:
                ItemPainter.PaintChartIcon(canvas, this);
                return;
            case ShapeKind2.Table:
                ItemPainter.PaintTableIcon(canvas, this);
                return;
            case ShapeKind2.Code:
                ItemPainter.PaintCodeIcon(canvas, this);
                return;
            case ShapeKind2.Open:
                ItemPainter.PaintOpenIcon(canvas, this);
                return;
            case ShapeKind2.Close:
                ItemPainter.PaintCloseIcon(canvas, this);
                return;
            case ShapeKind2.Settings:
                ItemPainter.PaintSettingsIcon(canvas, this);
                return;
            case ShapeKind2.User:
                ItemPainter.PaintUserIcon(canvas, this);
                return;
            case ShapeKind2.Mail:
                ItemPainter.PaintMailIcon(canvas, this);
                return;
            case ShapeKind2.Link:
                ItemPainter.PaintLinkIcon(canvas, this);
                return;
            case ShapeKind2.Calendar:
                ItemPainter.PaintCalendarIcon(canvas, this);
                return;
            case ShapeKind2.Groove:
                ItemPainter.PaintGroove(canvas, this);
                return;
            case ShapeKind2.Ridge:
                ItemPainter.PaintRidge(canvas, this);
                return;
            case ShapeKind2.Stripe:
                ItemPainter.PaintStripe(canvas, this);
                return;
            case ShapeKind2.DotGrid:
                ItemPainter.PaintDotGrid(canvas, this);
                return;
            case ShapeKind2.Chevron:
                ItemPainter.PaintChevron(canvas, this);
                return;
            case ShapeKind2.CrossMark:
                ItemPainter.PaintCrossMark(canvas, this);
                return;
            case ShapeKind2.Caption:
                ItemPainter.PaintCaption(canvas, this);
                return;
            case ShapeKind2.HeaderText:
                ItemPainter.PaintHeaderText(canvas, this);
                return;
            case ShapeKind2.PlusMark:
                ItemPainter.PaintPlusMark(canvas, this);
                return;
            case ShapeKind2.MinusMark:
                ItemPainter.PaintMinusMark(canvas, this);
                return;
            case ShapeKind2.CheckMark:
                ItemPainter.PaintCheckMark(canvas, this);
                return;
            case ShapeKind2.Star:
                ItemPainter.PaintStar(canvas, this);
                return;
            case ShapeKind2.Heart:
                ItemPainter.PaintHeart(canvas, this);
                return;
            case ShapeKind2.Flag:
                ItemPainter.PaintFlag(canvas, this);
                return;
            case ShapeKind2.Banner:
                ItemPainter.PaintBanner(canvas, this);
                return;
            case ShapeKind2.RibbonTab:
                ItemPainter.PaintRibbonTab(canvas, this);
                return;
            case ShapeKind2.Terminal:
                ItemPainter.PaintTerminalIcon(canvas, this);
                return;
            case ShapeKind2.Database:
                ItemPainter.PaintDatabaseIcon(canvas, this);
                return;
            case ShapeKind2.Cloud:
                ItemPainter.PaintCloudIcon(canvas, this);
                return;
            case ShapeKind2.Server:
                ItemPainter.PaintServerIcon(canvas, this);
                return;
            case ShapeKind2.Network:
                ItemPainter.PaintNetworkIcon(canvas, this);
                return;
            case ShapeKind2.Bullet:
                ItemPainter.PaintBullet(canvas, this);
                return;
            case ShapeKind2.Spacer:
                ItemPainter.PaintSpacer(canvas, this);
                return;
            case ShapeKind2.Handle:
                ItemPainter.PaintHandle(canvas, this);
                return;
            case ShapeKind2.Marker:
                ItemPainter.PaintMarker(canvas, this);
                return;
            case ShapeKind2.Ruler:
                ItemPainter.PaintRuler(canvas, this);
                return;
            case ShapeKind2.LeaderDots:
                ItemPainter.PaintLeaderDots(canvas, this);
                return;
            case ShapeKind2.Underline:
                ItemPainter.PaintUnderline(canvas, this);
                return;
            case ShapeKind2.Strike:
                ItemPainter.PaintStrike(canvas, this);
                return;
            case ShapeKind2.Clock:
                ItemPainter.PaintClockIcon(canvas, this);
                return;
            case ShapeKind2.Battery:
                ItemPainter.PaintBatteryIcon(canvas, this);
                return;
            case ShapeKind2.Signal:
                ItemPainter.PaintSignalIcon(canvas, this);
                return;
            case ShapeKind2.Wifi:
                ItemPainter.PaintWifiIcon(canvas, this);
                return;
            case ShapeKind2.Mic:
                ItemPainter.PaintMicIcon(canvas, this);
                return;
            case ShapeKind2.Bolt:
                ItemPainter.PaintBoltIcon(canvas, this);
                return;
            case ShapeKind2.Moon:
                ItemPainter.PaintMoonIcon(canvas, this);
                return;
            case ShapeKind2.Rain:
                ItemPainter.PaintRainIcon(canvas, this);
                return;
            case ShapeKind2.Snowflake:
                ItemPainter.PaintSnowflakeIcon(canvas, this);
                return;
            case ShapeKind2.Globe:
                ItemPainter.PaintGlobeIcon(canvas, this);
                return;
            case ShapeKind2.MapPin:
                ItemPainter.PaintMapPinIcon(canvas, this);
                return;
            case ShapeKind2.Compass:
                ItemPainter.PaintCompassIcon(canvas, this);
                return;
            case ShapeKind2.Anchor:
                ItemPainter.PaintAnchorIcon(canvas, this);
                return;
            case ShapeKind2.Target:
                ItemPainter.PaintTargetIcon(canvas, this);
                return;
            case ShapeKind2.Trophy:
                ItemPainter.PaintTrophyIcon(canvas, this);
                return;
            case ShapeKind2.Gift:
                ItemPainter.PaintGiftIcon(canvas, this);
                return;
            case ShapeKind2.Bell:
                ItemPainter.PaintBellIcon(canvas, this);
                return;
            case ShapeKind2.Eye:
                ItemPainter.PaintEyeIcon(canvas, this);
                return;
            case ShapeKind2.Key:
                ItemPainter.PaintKeyIcon(canvas, this);
                return;
            case ShapeKind2.Shield:
                ItemPainter.PaintShieldIcon(canvas, this);
                return;
            case ShapeKind2.Brush:
                ItemPainter.PaintBrushIcon(canvas, this);
                return;
            case ShapeKind2.Pen:
            case ShapeKind2.Pencil:
                ItemPainter.PaintPenIcon(canvas, this);
                return;
            case ShapeKind2.Separator:
                ItemPainter.PaintSeparator(canvas, this);
                return;
            case ShapeKind2.Leaf:
                ItemPainter.PaintLeafIcon(canvas, this);
                return;
            case ShapeKind2.Volume:
                ItemPainter.PaintVolumeIcon(canvas, this);
                return;
            case ShapeKind2.Mute:
                ItemPainter.PaintMuteIcon(canvas, this);
                return;
            case ShapeKind2.Brightness:
                ItemPainter.PaintBrightnessIcon(canvas, this);
                return;
            case ShapeKind2.Camera:
                ItemPainter.PaintCameraIcon(canvas, this);
                return;
            case ShapeKind2.Cart:
                ItemPainter.PaintCartIcon(canvas, this);
                return;
            case ShapeKind2.Tag:
                ItemPainter.PaintTagIcon(canvas, this);
                return;
            case ShapeKind2.Usb:
                ItemPainter.PaintUsbIcon(canvas, this);
                return;
            case ShapeKind2.Power:
                ItemPainter.PaintPowerIcon(canvas, this);
                return;
            case ShapeKind2.Sun:
                ItemPainter.PaintSunIcon(canvas, this);
                return;
            default:
                // An element type with no case of its own paints a separator only when a template
                // with at least one item is attached; otherwise nothing is drawn.
                if (TemplateInfo != null && TemplateInfo.GetItems().Count > 0)
                {
                    ItemPainter.PaintSeparator(canvas, this);
                }
                break;
        }
    }

    internal ItemOptions Container
    {
        get { return container; }
        set { container = value; }
    }

    internal Hit ContentList
    {
        get { return contentList; }
        set { contentList = value; }
    }

    internal ItemsHolder TemplateInfo
    {
        get { return templateInfo; }
        set { templateInfo = value; }
    }

    internal Margins DecorationInfo
    {
        get { return decorationInfo; }
        set { decorationInfo = value; }
    }

    public Host2 Host { get { return host; } }
    public ElementKind4 Kind { get { return kind; } }
    public float Width
    {
        get { return width; }
        set { width = value; }
    }
    public float Height
    {
        get { return height; }
        set { height = value; }
    }
    public float X
    {
        get { return x; }
        set { x = value; }
    }
    public float Y
    {
        get { return y; }
        set { y = value; }
    }
    /// <summary>
    /// The stored value always lies in 0..360 inclusive. Examples: -30 becomes 360 + (-30 % 360) =
    /// 330; -360 becomes 360 + 0 = 360; 400 becomes 40; 720 becomes 0; 360 stays 360 because only
    /// values above 360 are reduced.
    /// </summary>
    public int Angle
    {
        get { return angle; }
        set
        {
            if (value < 0)
            {
                angle = 360 + (value % 360);
            }
            else if (value > 360)
            {
                angle = value % 360;
            }
            else
            {
                angle = value;
            }
        }
    }

    /// <summary>
    /// True for angles in [45, 135) or [225, 315): 90 and 270 give true, while 135, 180 and 360
    /// give false. It reads the already normalized Angle, so negative inputs were folded first.
    /// </summary>
    internal bool IsSideways()
    {
        int rotation = this.Angle;
        if (rotation >= 45 && rotation < 135
            || rotation >= 225 && rotation < 315)
            return true;
        else
            return false;
    }

    /// <summary>
    /// Builds a new rectangle from the raw fields on every call; the bounds rules call it several
    /// times, and every call sees the current X, Y, Width and Height.
    /// </summary>
    public System.Drawing.RectangleF GetBox()
    {
        return new System.Drawing.RectangleF(x, y, width, height);
    }

    public CellFormat4 Layout
    {
        get { return this.layout; }
        set { this.layout = value; }
    }

    public LineStyleInfo Border
    {
        get { return this.border; }
        set { this.border = value; }
    }

    public System.Drawing.Font Font
    {
        get { return font; }
        set { font = value; }
    }

    public System.Drawing.Color ForeColor
    {
        get { return foreColor; }
        set { foreColor = value; }
    }

    public AutoFitMode HorizontalAlign
    {
        get { return horizontalAlign; }
        set { horizontalAlign = value; }
    }

    public AutoFitMode VerticalAlign
    {
        get { return verticalAlign; }
        set { verticalAlign = value; }
    }

    public Fill2 Style
    {
        get { return style; }
        set { style = value; }
    }

    public TextRotation Wrap
    {
        get { return wrap; }
        set { wrap = value; }
    }

    public bool IsInteractive
    {
        get { return isInteractive; }
        set { isInteractive = value; }
    }

    public float MarginLeft
    {
        get { return marginLeft; }
        set { marginLeft = value; }
    }

    public float MarginTop
    {
        get { return marginTop; }
        set { marginTop = value; }
    }

    public float MarginRight
    {
        get { return marginRight; }
        set { marginRight = value; }
    }

    public float MarginBottom
    {
        get { return marginBottom; }
        set { marginBottom = value; }
    }

    internal System.Drawing.RectangleF GetBaseBounds()
    {
        return baseBounds;
    }

    public String Text
    {
        get { return text; }
        set { text = value; }
    }

    public System.Collections.ArrayList Items
    {
        get { return items; }
    }

    public BindingInfo Binding
    {
        get { return binding; }
        set { binding = value; }
    }

    public System.Collections.IList Entries
    {
        get { return entries; }
        set { entries = value; }
    }

    public int Index
    {
        get { return index; }
        set { index = value; }
    }

    public System.Collections.IList Rows
    {
        get { return rows; }
        set { rows = value; }
    }

    public string Name
    {
        get { return name; }
        set { name = value; }
    }

    public int Depth
    {
        get { return depth; }
        set { depth = value; }
    }

    public int Order
    {
        get { return order; }
        set { order = value; }
    }

    public int Priority
    {
        get { return priority; }
        set { priority = value; }
    }

    public bool IsVisible
    {
        get { return isVisible; }
        set { isVisible = value; }
    }

    public bool IsEnabled
    {
        get { return isEnabled; }
        set { isEnabled = value; }
    }

    /// <summary>
    /// Computes the render box on the first call only; later calls return the cached value even if
    /// the geometry has changed.
    /// </summary>
    internal System.Drawing.RectangleF GetRenderBounds()
    {
        if (!boundsComputed)
        {
            ComputeRenderBounds();
        }

        return renderBounds;
    }

    /// <summary>
    /// Starts from the plain box, so any kind without its own case (for example OutlinedText,
    /// Chrome or Separator) keeps exactly X, Y, Width, Height. The layout rules in
    /// ComputeLayoutBounds follow the same pattern, differing for Group, ArrowConnector,
    /// Fire/Drop/Leaf and the Custom default.
    /// </summary>
    private void ComputeRenderBounds()
    {
        renderBounds = GetBox();
        switch (Kind)
        {
            // A Frame is widened by InflateBoundsBy only when the angle is neither 0 nor 180 and
            // the element is not paused; in every case the border is then added through
            // InflateByBorder.
            case ElementKind4.Frame:
                renderBounds = new System.Drawing.RectangleF(GetBox().X, GetBox().Y, GetBox().Width, GetBox().Height);
                if (Angle != 0)
                {
                    if (Angle != 180 && !IsPaused())
                    {
                        renderBounds = CanvasPainter.InflateBoundsBy(GetBox(), Angle);
                    }
                }
                renderBounds = InflateByBorder(renderBounds);
                break;
            case ElementKind4.Pie:
            case ElementKind4.Caption:
            case ElementKind4.CheckBox:
            case ElementKind4.RadioButton:
                renderBounds = InflateByBorder(renderBounds);
                break;
            case ElementKind4.BorderedCell:
                renderBounds = CanvasPainter.GetConnectorBounds(this);
                break;
            // With text present the box rises by 6 at the top while its bottom edge stays put.
            // Example: box (10, 20, 100, 50) with nzt() = 2 becomes (10, 20, 102, 52), then (9.5,
            // 19.5, 103, 53) after Inflate, then Y = 13.5 and Height = 59; the bottom stays at
            // 72.5.
            case ElementKind4.Tooltip:
                {
                    float placeHeight = 0f;
                    if (!string.IsNullOrEmpty(Text))
                    {
                        placeHeight = 12;
                    }
                    renderBounds = new System.Drawing.RectangleF(GetBox().X, GetBox().Y, GetBox().Width + border.nzt(), GetBox().Height + border.nzt());
                    renderBounds.Inflate(0.5f, 0.5f);
                    renderBounds.Y -= placeHeight / 2;
                    renderBounds.Height += placeHeight / 2;
                    break;
                }
            // These kinds grow by the border width to the right and bottom, then by 0.5 on every
            // side. Example: box (0, 0, 100, 20) with nzt() = 2 gives (0, 0, 102, 22), then (-0.5,
            // -0.5, 103, 23).
            case ElementKind4.Tab:
            case ElementKind4.ListBox:
            case ElementKind4.DropDown:
                renderBounds = new System.Drawing.RectangleF(GetBox().X, GetBox().Y, GetBox().Width + border.nzt(), GetBox().Height + border.nzt());
                renderBounds.Inflate(0.5f, 0.5f);
                break;
            // The rotation widening is skipped at 0 and 180 degrees and while paused; the
            // half-border inflation that follows runs without the nzn() check that InflateByBorder
            // applies.
            case ElementKind4.Picture:
                renderBounds = new System.Drawing.RectangleF(GetBox().X, GetBox().Y, GetBox().Width, GetBox().Height);
                if (Angle != 0 && Angle != 180 && !IsPaused())
                {
                    renderBounds = CanvasPainter.InflateBoundsBy(GetBox(), Angle);
                }
                renderBounds.Inflate(border.nzt() / 2, border.nzt() / 2);
                break;
            case ElementKind4.Image:
                renderBounds = InflateByBorder(renderBounds);
                break;
            // The border is counted twice here: the size first grows by nzt(), then
            // InflateByBorder adds half of it on each side unless nzn() is true. With nzt() = 2 a
            // box (0, 0, 10, 10) becomes (-1, -1, 14, 14).
            case ElementKind4.Group:
                renderBounds = new System.Drawing.RectangleF(GetBox().X, GetBox().Y, GetBox().Width + border.nzt(), GetBox().Height + border.nzt());
                renderBounds = InflateByBorder(renderBounds);
                break;
            // The render box asks GetOffsetBounds with false, and the layout box asks with true.
            case ElementKind4.ArrowConnector:
                renderBounds = CanvasPainter.GetOffsetBounds(this, false);
                break;
            case ElementKind4.Custom:
                switch (ElementType)
                {
                    case ShapeKind2.BorderedBlock:
                        renderBounds = CanvasPainter.GetConnectorBounds(this);
                        break;
                    case ShapeKind2.Bullet:
                    case ShapeKind2.Spacer:
                    case ShapeKind2.Handle:
                    case ShapeKind2.Marker:
                        // Because Angle is normalized, "Angle > 0" here is the same as the "Angle
                        // != 0" test used for Frame; 180 is grouped with 0 and takes the unrotated
                        // path.
                        if (Angle > 0 && Angle != 180)
                        {
                            renderBounds = CanvasPainter.GetRotatedBounds(this);
                        }
                        else
                        {
                            renderBounds = CanvasPainter.GetTopLabelBounds(this);
                        }
                        break;
                    case ShapeKind2.LeaderDots:
                    case ShapeKind2.Ruler:
                    case ShapeKind2.Underline:
                    case ShapeKind2.Strike:
                        if (Angle > 0 && Angle != 180)
                        {
                            renderBounds = CanvasPainter.GetRotatedBounds(this);
                        }
                        else
                        {
                            renderBounds = CanvasPainter.GetCenteredBounds(this);
                        }
                        break;
                    case ShapeKind2.Fire:
                    case ShapeKind2.Drop:
                    case ShapeKind2.Leaf:
                        // The render box passes false to GetLabelBounds, while the layout box
                        // passes true.
                        renderBounds = CanvasPainter.GetLabelBounds(this, false);
                        break;
                    case ShapeKind2.CursorBar:
                    case ShapeKind2.HoverFrame:
                    case ShapeKind2.FocusRing:
                        // These types grow only to the right and bottom by the border width, with
                        // no inflation, so the left and top edges stay at X and Y.
                        renderBounds = new System.Drawing.RectangleF(GetBox().X, GetBox().Y, GetBox().Width + border.nzt(), GetBox().Height + border.nzt());
                        break;
                    case ShapeKind2.Highlight:
                        renderBounds = new System.Drawing.RectangleF(GetBox().X, GetBox().Y, GetBox().Width, GetBox().Height);
                        // When rotated (and not at 180), the unrotated box is replaced by the
                        // arrow polygon bounds built from measurer, zoom and Angle; half the
                        // border is then added on each side in either case.
                        if (Angle > 0 && Angle != 180)
                        {
                            renderBounds = CanvasPainter.GetArrowPolygonBounds(GetBox(), measurer, zoom, Angle);
                        }
                        renderBounds.Inflate(border.nzt() / 2, border.nzt() / 2);
                        break;
                    case ShapeKind2.Open:
                        renderBounds = new System.Drawing.RectangleF(GetBox().X, GetBox().Y, GetBox().Width, GetBox().Height);
                        // A rotated Open element gets only the rotation widening and no border; an
                        // unrotated one is inflated by the full nzt() on each side, twice the
                        // half-border used elsewhere.
                        if (Angle > 0 && Angle != 180)
                        {
                            renderBounds = CanvasPainter.InflateBoundsBy(GetBox(), Angle);
                        }
                        else
                        {
                            renderBounds.Inflate(border.nzt(), border.nzt());
                        }
                        break;
                    case ShapeKind2.Bolt:
                        renderBounds = CanvasPainter.GetSliceBounds(this);
                        break;
                    case ShapeKind2.Pen:
                        renderBounds = new System.Drawing.RectangleF(GetBox().X, GetBox().Y, GetBox().Width, GetBox().Height);
                        if (Angle > 0 && Angle != 180)
                        {
                            renderBounds = CanvasPainter.InflateBoundsBy(GetBox(), Angle);
                        }
                        break;
                    // For unlisted Custom types the size grows by nzt() and then by nzt()/2 on
                    // each side without checking nzn(), whereas the layout rule for the same case
                    // goes through InflateByBorder.
                    default:
                        renderBounds = new System.Drawing.RectangleF(GetBox().X, GetBox().Y, GetBox().Width + border.nzt(), GetBox().Height + border.nzt());
                        renderBounds.Inflate(border.nzt() / 2, border.nzt() / 2);
                        break;
                }
                break;
        }

        // The flag is set only after the switch finishes, so if a helper throws, the next request
        // runs the whole computation again.
        boundsComputed = true;
    }

    /// <summary>
    /// Returns the input untouched when the border reports nzn(); otherwise returns a copy grown by
    /// half of nzt() on each side. Example: nzt() = 4 turns (0, 0, 10, 10) into (-2, -2, 14, 14).
    /// </summary>
    private System.Drawing.RectangleF InflateByBorder(System.Drawing.RectangleF bounds)
    {
        if (this.Border.nzn())
        {
            return bounds;
        }

        System.Drawing.RectangleF inflated = new System.Drawing.RectangleF(bounds.X, bounds.Y, bounds.Width, bounds.Height);
        inflated.Inflate(this.border.nzt() / 2, this.border.nzt() / 2);
        return inflated;
    }

    /// <summary>
    /// Moves X and Y by their distance from the render box's left and top edges, and moves the
    /// cached render box by the same amount. Example: X = 10 with a render box starting at 8 gives
    /// an offset of 2, so X becomes 12 and the render box's X becomes 10, where X was before; the
    /// layout box is not moved.
    /// </summary>
    private void OffsetByRenderBounds()
    {
        float offsetX = X - GetRenderBounds().X;
        float offsetY = Y - GetRenderBounds().Y;
        X = X + offsetX;
        Y = Y + offsetY;
        renderBounds.X += offsetX;
        renderBounds.Y += offsetY;
    }

    /// <summary>
    /// Lets callers fill the render cache without reading it; it calls the same computation as
    /// GetRenderBounds.
    /// </summary>
    public void EnsureRenderBounds()
    {
        if (!boundsComputed)
        {
            ComputeRenderBounds();
        }
    }

    /// <summary>
    /// Same as EnsureRenderBounds but for the layout cache, which is filled independently of the
    /// render cache.
    /// </summary>
    public void EnsureLayoutBounds()
    {
        if (!layoutBoundsComputed)
        {
            ComputeLayoutBounds();
        }
    }

    public ShapeKind2 ElementType
    {
        get { return elementType; }
        set { elementType = value; }
    }

    internal int Row
    {
        get { return row; }
        set { row = value; }
    }

    internal int Column
    {
        get { return column; }
        set { column = value; }
    }

    internal int Gap
    {
        get { return gap; }
        set { gap = value; }
    }

    internal int Spacing
    {
        get { return spacing; }
        set { spacing = value; }
    }

    /// <summary>
    /// Delegates to the shape; shape must already be set.
    /// </summary>
    internal int GetContentWidth()
    {
        return shape.albz();
    }

    internal int GetContentHeight()
    {
        return shape.alcc();
    }

    /// <summary>
    /// Forwards the shape and the given rectangle values to LayoutMath.abph; ComputeOffsetY does
    /// the same through LayoutMath.abpg.
    /// </summary>
    internal int ComputeOffsetX(int sourceX, int sourceY, int rectWidth, int rectHeight)
    {
        return LayoutMath.abph(shape, sourceX, sourceY, rectWidth, rectHeight);
    }

    internal int ComputeOffsetY(int sourceX, int sourceY, int rectWidth, int rectHeight)
    {
        return LayoutMath.abpg(shape, sourceX, sourceY, rectWidth, rectHeight);
    }

    internal float Ascent
    {
        get { return ascent; }
        set { ascent = value; }
    }

    internal float Descent
    {
        get { return descent; }
        set { descent = value; }
    }

    public Canvas Handler()
    {
        return handler;
    }

    public void SetHandler(Canvas value)
    {
        handler = value;
    }

    /// <summary>
    /// Nothing is drawn when the render box has no positive area; otherwise Render runs with the
    /// offset step, so X and Y may be changed by this call.
    /// </summary>
    public void Execute()
    {
        if (HasVisibleArea())
        {
            Render(Handler(), true);
        }
    }

    /// <summary>
    /// Bordered cells and blocks are always treated as visible. Every other type needs a render box
    /// with positive width and height. Calling this computes render bounds and sets their flag.
    /// </summary>
    internal bool HasVisibleArea()
    {
        // The test uses ElementType, not Kind; an element of kind BorderedCell with another
        // element type still has its area checked. For the two bordered element types this method
        // returns without touching the bounds, and Render then computes them itself.
        if (ElementType != ShapeKind2.BorderedCell && ElementType != ShapeKind2.BorderedBlock)
        {
            if (GetRenderBounds().Width <= 0 || GetRenderBounds().Height <= 0)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Computes the layout box on the first call only; the render cache and its flag are not
    /// affected.
    /// </summary>
    internal System.Drawing.RectangleF GetLayoutBounds()
    {
        if (!layoutBoundsComputed)
        {
            ComputeLayoutBounds();
        }

        return layoutBounds;
    }

    /// <summary>
    /// Uses the same per-kind rules as ComputeRenderBounds except for the cases noted below, and
    /// its result is cached separately, so the two boxes can differ for the same element.
    /// </summary>
    private void ComputeLayoutBounds()
    {
        layoutBounds = GetBox();
        switch (Kind)
        {
            case ElementKind4.Frame:
                layoutBounds = new System.Drawing.RectangleF(GetBox().X, GetBox().Y, GetBox().Width, GetBox().Height);
                if (Angle != 0)
                {
                    if (Angle != 180 && !IsPaused())
                    {
                        layoutBounds = CanvasPainter.InflateBoundsBy(GetBox(), Angle);
                    }
                }
                layoutBounds = InflateByBorder(layoutBounds);
                break;
            case ElementKind4.Pie:
            case ElementKind4.Caption:
            case ElementKind4.CheckBox:
            case ElementKind4.RadioButton:
                layoutBounds = InflateByBorder(layoutBounds);
                break;
            case ElementKind4.BorderedCell:
                layoutBounds = CanvasPainter.GetConnectorBounds(this);
                break;
            case ElementKind4.Tooltip:
                {
                    float placeHeight = 0f;
                    if (!string.IsNullOrEmpty(Text))
                    {
                        placeHeight = 12;
                    }
                    layoutBounds = new System.Drawing.RectangleF(GetBox().X, GetBox().Y, GetBox().Width + border.nzt(), GetBox().Height + border.nzt());
                    layoutBounds.Inflate(0.5f, 0.5f);
                    layoutBounds.Y -= placeHeight / 2;
                    layoutBounds.Height += placeHeight / 2;
                    break;
                }
            case ElementKind4.Tab:
            case ElementKind4.ListBox:
            case ElementKind4.DropDown:
                layoutBounds = new System.Drawing.RectangleF(GetBox().X, GetBox().Y, GetBox().Width + border.nzt(), GetBox().Height + border.nzt());
                layoutBounds.Inflate(0.5f, 0.5f);
                break;
            case ElementKind4.Picture:
                layoutBounds = new System.Drawing.RectangleF(GetBox().X, GetBox().Y, GetBox().Width, GetBox().Height);
                if (Angle != 0 && Angle != 180 && !IsPaused())
                {
                    layoutBounds = CanvasPainter.InflateBoundsBy(GetBox(), Angle);
                }
                layoutBounds.Inflate(border.nzt() / 2, border.nzt() / 2);
                break;
            case ElementKind4.Image:
                layoutBounds = InflateByBorder(layoutBounds);
                break;
            // Unlike the render rule, the half-border inflation here runs even when nzn() is true.
            // With nzt() = 2 a box (0, 0, 10, 10) always becomes (-1, -1, 14, 14).
            case ElementKind4.Group:
                layoutBounds = new System.Drawing.RectangleF(GetBox().X, GetBox().Y, GetBox().Width + border.nzt(), GetBox().Height + border.nzt());
                layoutBounds.Inflate(border.nzt() / 2, border.nzt() / 2);
                break;
            case ElementKind4.ArrowConnector:
                // Passes true where the render rule passes false.
                layoutBounds = CanvasPainter.GetOffsetBounds(this, true);
                break;
            case ElementKind4.Custom:
                switch (ElementType)
                {
                    case ShapeKind2.BorderedBlock:
                        layoutBounds = CanvasPainter.GetConnectorBounds(this);
                        break;
                    case ShapeKind2.Bullet:
                    case ShapeKind2.Spacer:
                    case ShapeKind2.Handle:
                    case ShapeKind2.Marker:
                        if (Angle > 0 && Angle != 180)
                        {
                            layoutBounds = CanvasPainter.GetRotatedBounds(this);
                        }
                        else
                        {
                            layoutBounds = CanvasPainter.GetTopLabelBounds(this);
                        }
                        break;
                    case ShapeKind2.LeaderDots:
                    case ShapeKind2.Ruler:
                    case ShapeKind2.Underline:
                    case ShapeKind2.Strike:
                        if (Angle > 0 && Angle != 180)
                        {
                            layoutBounds = CanvasPainter.GetRotatedBounds(this);
                        }
                        else
                        {
                            layoutBounds = CanvasPainter.GetCenteredBounds(this);
                        }
                        break;
                    case ShapeKind2.Fire:
                    case ShapeKind2.Drop:
                    case ShapeKind2.Leaf:
                        // Passes true where the render rule passes false.
                        layoutBounds = CanvasPainter.GetLabelBounds(this, true);
                        break;
                    case ShapeKind2.CursorBar:
                    case ShapeKind2.HoverFrame:
                    case ShapeKind2.FocusRing:
                        layoutBounds = new System.Drawing.RectangleF(GetBox().X, GetBox().Y, GetBox().Width + border.nzt(), GetBox().Height + border.nzt());
                        break;
                    case ShapeKind2.Highlight:
                        layoutBounds = new System.Drawing.RectangleF(GetBox().X, GetBox().Y, GetBox().Width, GetBox().Height);
                        if (Angle > 0 && Angle != 180)
                        {
                            layoutBounds = CanvasPainter.GetArrowPolygonBounds(GetBox(), measurer, zoom, Angle);
                        }
                        layoutBounds.Inflate(border.nzt() / 2, border.nzt() / 2);
                        break;
                    case ShapeKind2.Open:
                        layoutBounds = new System.Drawing.RectangleF(GetBox().X, GetBox().Y, GetBox().Width, GetBox().Height);
                        if (Angle > 0 && Angle != 180)
                        {
                            layoutBounds = CanvasPainter.InflateBoundsBy(GetBox(), Angle);
                        }
                        else
                        {
                            layoutBounds.Inflate(border.nzt(), border.nzt());
                        }
                        break;
                    case ShapeKind2.Bolt:
                        layoutBounds = CanvasPainter.GetSliceBounds(this);
                        break;
                    case ShapeKind2.Pen:
                        layoutBounds = new System.Drawing.RectangleF(GetBox().X, GetBox().Y, GetBox().Width, GetBox().Height);
                        if (Angle > 0 && Angle != 180)
                        {
                            layoutBounds = CanvasPainter.InflateBoundsBy(GetBox(), Angle);
                        }
                        break;
                    // Unlike the render default, the half-border step goes through
                    // InflateByBorder, so it is skipped when nzn() is true.
                    default:
                        layoutBounds = new System.Drawing.RectangleF(GetBox().X, GetBox().Y, GetBox().Width + border.nzt(), GetBox().Height + border.nzt());
                        layoutBounds = InflateByBorder(layoutBounds);
                        break;
                }
                break;
        }

        // As with the render flag, it is set only after a successful computation, so a thrown
        // exception leaves the next call to try again.
        layoutBoundsComputed = true;
    }

    /// <summary>
    /// Other code here reads this flag to keep Frame and Picture bounds unrotated and to set bwoc
    /// on rasterized child images.
    /// </summary>
    public bool IsPaused()
    {
        return paused;
    }

    public void SetPaused(bool value)
    {
        paused = value;
    }

    public bool IsCancelled()
    {
        return cancelled;
    }

    public void SetCancelled(bool value)
    {
        cancelled = value;
    }

    /// <summary>
    /// Returns 0 on every call regardless of state.
    /// </summary>
    public int Timeout()
    {
        return 0;
    }

    /// <summary>
    /// True only when shape is an AnnotationField; a null shape gives false because the type test
    /// fails on null.
    /// </summary>
    public bool AllowRetry()
    {
        return shape is AnnotationField;
    }
}
