/*
 * Holds the geometry, styling and drawing state of one sheet item and turns it into canvas output
 * through static ItemPainter2 routines. Draw makes sure the render bounds exist and may shift the
 * position by its gap to them. It then picks a painter by the model's control kind, then by the
 * ShapeKind6 kind, and for AutoShape by the ShapeKind2 style. Render and layout rectangles are
 * derived lazily from left, top, width and height, each under its own flag. Both are padded for
 * outline width, arrowheads, rotation and the model's shadow. Groups draw their members
 * recursively inside saved canvas state, and the connector branches scale adjust values against
 * 100000.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;

/// <summary>
/// A drawable shape item placed on a sheet.
/// </summary>
internal sealed class Shape2 : ChangeObserver
{
    /// <summary>
    /// The owning sheet comes from the constructor and is only read back through GetSheet; nothing
    /// in this class replaces it.
    /// </summary>
    [Tracked]
    private Sheet sheet;
    /// <summary>
    /// The kind is the first key in Draw and in both bounds computations. The style is consulted in
    /// Draw only for TextShape and AutoShape kinds, and in the bounds code only for AutoShape, so
    /// changing the style of other kinds has no effect on their bounds.
    /// </summary>
    private ShapeKind6 kind;
    private ShapeKind2 style;
    private bool selected;
    /// <summary>
    /// The first TextSlantUp draw passes this to ShapeWriter.CreateFromSource and reads its
    /// worksheets for the FontSpec, so it must be set before such a shape is drawn.
    /// </summary>
    [Tracked]
    private Workbook host;
    [Tracked]
    private Worksheet3 painter;
    /// <summary>
    /// When it is set and holds at least one item, Draw adds a custom-shape pass after the style
    /// switch. This happens only for styles that the switch does not already handle and return
    /// from.
    /// </summary>
    private EntryList6 terminal;
    private int columnIndex;
    private int rowIndex;
    private int depth;
    private int order;
    private float scaleX;
    private float scaleY;
    private float width;
    private float height;
    private float left;
    private float top;
    /// <summary>
    /// Degrees, kept by SetAngle in the range 0 through 360 inclusive. Most code reads it through
    /// GetAngle, but the curved-connector layout branch and the BentConnector5 layout read the
    /// field directly; both give the same value.
    /// </summary>
    private int angle;
    /// <summary>
    /// Fill settings created in the constructor and bound to this shape. GetHandler returns this
    /// object, while Handler() returns the canvas field; the two SetHandler overloads likewise set
    /// different fields.
    /// </summary>
    private FillSettings handler;
    /// <summary>
    /// Outline settings created in the constructor, so the bounds code calls GetOutline() without a
    /// null check unless SetOutline replaces the object with null. Its width drives nearly every
    /// padding step, and its begin and end arrow types add arrowhead extents for bent connectors.
    /// InflateByOutline reads this field directly, while other code goes through GetOutline().
    /// </summary>
    private ArrowSpec outline;
    private Fill2 fill;
    private bool locked;
    private float opacity;
    private float marginLeft;
    private float marginTop;
    private float marginRight;
    private Layout layout;
    private RectangleF hitBounds;
    private GraphicsPath outlinePath;
    private Hit hit;
    /// <summary>
    /// The first TextSlantUp draw reads this without a null check. It copies the title into the
    /// text and the visibility, enabled state, description and priority into a FontSpec.
    /// </summary>
    private ItemOptions label;
    private CheckState2 handles;
    private int priority;
    /// <summary>
    /// The flip flags influence only layout bounds, through the BentConnector2, 3, 4 and 5 offset
    /// tables. Render bounds and the painter choice in Draw do not read them; the group rotation
    /// test in Draw reads the model's flip state instead.
    /// </summary>
    private bool flippedH;
    private bool flippedV;
    /// <summary>
    /// When this is set and the model has a chart source, Draw paints a form control chosen by the
    /// control kind instead of the shape kind. Nothing in this class sets it.
    /// </summary>
    internal bool needsRedraw;
    private double dashLength;
    private int paddingLeft;
    private int paddingTop;
    private int paddingRight;
    [Tracked]
    internal Shape2 parentGroup;
    /// <summary>
    /// When true, line and straight connector bounds at exactly 90 or 270 degrees swap width and
    /// height. ApplyShadowExtent then leaves bounds unchanged, and the isosceles triangle layout
    /// skips its quarter-turn handling.
    /// </summary>
    internal bool swapAxes;
    /// <summary>
    /// Marks a group member that Draw renders through its frame chart item rather than by calling
    /// the member's own Draw.
    /// </summary>
    internal bool isEmbedded;
    internal bool isHighlighted;
    internal bool isHovered;
    /// <summary>
    /// Chart item of an embedded group member. Draw copies the group's paused and cancelled flags
    /// onto it before rendering, so it must be set whenever isEmbedded is true.
    /// </summary>
    [Tracked]
    internal ChartItem frame;
    /// <summary>
    /// Draw, HasModel and ApplyShadowExtent dereference this without a null check.
    /// ApplyShadowExtent runs at the end of both bounds computations, so the field must be set
    /// before the shape is drawn or measured. For LinkedPicture shapes, Draw may replace it with
    /// the resolved model.
    /// </summary>
    internal CellData model;
    /// <summary>
    /// True once ComputeRenderBounds has run. The constructor clears it, and the compute method
    /// sets it as its last step.
    /// </summary>
    private bool boundsValid;
    /// <summary>
    /// True once ComputeLayoutBounds has run; it starts false by default and only that method sets
    /// it.
    /// </summary>
    private bool layoutBoundsValid;
    /// <summary>
    /// Adjust values read through Convert.ToInt64 by the bent connector branches. BentConnector3
    /// reads index 0, BentConnector4 reads indexes 0 and 1, and BentConnector5 reads indexes 0 to
    /// 2, so a set object must hold at least that many values for those styles. A null object
    /// selects built-in defaults, or zero shifts for BentConnector4.
    /// </summary>
    private AdjustValues adjustments;
    /// <summary>
    /// Canvas used by Execute, which draws with realign true. It is set through SetHandler(Canvas)
    /// and read through Handler().
    /// </summary>
    private Canvas canvas;
    /// <summary>
    /// GetMeasurer creates this on first use from a one-by-one bitmap and reuses it for every
    /// string measurement in the bounds code.
    /// </summary>
    private Graphics measurer;
    /// <summary>
    /// Both flags pass to group members: paused goes to every non-embedded member, and both go to
    /// embedded members' chart items. Cancelled also suppresses rotation padding for pictures and
    /// outline padding for unrotated text in the render bounds.
    /// </summary>
    private bool paused;
    private bool cancelled;
    internal short layer;
    /// <summary>
    /// Text engine created once, on the first TextSlantUp draw whose model has a linked text frame.
    /// Together with scene, it marks that this setup has already happened.
    /// </summary>
    internal ShapeWriter engine;
    internal Scene3D scene;
    /// <summary>
    /// Optional shape element. In the default AutoShape bounds branch, an element that is not
    /// closed supplies its path bounds in place of the plain bounds. In Draw, any non-null element
    /// is painted with DrawShadowEffects after the fallback custom-shape step.
    /// </summary>
    [Tracked]
    internal ShapeElement2 shadowEffects;
    internal bool autoSize;
    internal bool isEnabled = true;
    /// <summary>
    /// Default font until SetFont is called; the first TextSlantUp draw replaces it with a font
    /// that ExportHelper builds for the label text.
    /// </summary>
    private Font font = BrushTransforms.DefaultFont;
    private Color textColor = Color.Black;
    private CellStyleData effects = new CellStyleData();
    private AutoFitMode startArrow = AutoFitMode.Center;
    private AutoFitMode endArrow = AutoFitMode.Middle;
    private TextRotation alignment = TextRotation.Horizontal;
    /// <summary>
    /// Copy of the render bounds, written only by the curved connector branch and the
    /// BentConnector2, 3 and 4 render branches. For every other shape, GetCachedBounds returns this
    /// zero rectangle.
    /// </summary>
    private RectangleF cachedBounds = new RectangleF(0f, 0f, 0f, 0f);
    /// <summary>
    /// Starts empty. The CheckBox, RadioButton and GroupBox bounds skip text measuring while it is
    /// null or empty, and the first TextSlantUp draw overwrites it with the label title.
    /// </summary>
    private string text = string.Empty;
    /// <summary>
    /// GetChildren hands out this list itself; there is no setter, so callers change it in place.
    /// </summary>
    private ArrayList children = new ArrayList();
    private IList inputs = new ArrayList();
    private IList outputs = new ArrayList();
    private string tooltip = string.Empty;
    internal int nesting = 1;
    /// <summary>
    /// Members of a group. Draw casts each element to Shape2, so only Shape2 instances may be
    /// added.
    /// </summary>
    internal ArrayList groupMembers = new ArrayList();
    /// <summary>
    /// The owning group clears this just before it considers the member for drawing; nothing in
    /// this class reads it.
    /// </summary>
    internal bool isFirstPass = true;
    internal PointF startPoint = PointF.Empty;
    internal PointF endPoint = PointF.Empty;
    /// <summary>
    /// Both rectangles stay at zero until their compute method runs. Read them through
    /// GetLayoutBounds and GetRenderBounds so the lazy computation happens first.
    /// </summary>
    private RectangleF layoutBounds = new RectangleF(0f, 0f, 0f, 0f);
    private RectangleF renderBounds = new RectangleF(0f, 0f, 0f, 0f);
    internal bool isActive = true;

    /// <summary>
    /// Constructor for shape
    /// </summary>
    /// <param name="sheet">sheet that holds the shape</param>
    /// <param name="kind">type of the shape</param>
    public Shape2(Sheet sheet, ShapeKind6 kind)
    {
        this.sheet = sheet;
        this.kind = kind;
        // The render bounds depend on the current size, angle and outline, so they start invalid.
        // They are first computed by the first Draw, GetRenderBounds or EnsureRenderBounds call.
        boundsValid = false;
        // Fill and outline are created here and bound to this shape. That is what lets Draw and
        // the bounds code call GetHandler() and GetOutline() without null checks.
        handler = new FillSettings(this);
        outline = new ArrowSpec(this);
    }

    /// <summary>
    /// Draw the shape with the canvas
    /// </summary>
    /// <param name="canvas">canvas</param>
    /// <param name="realign">whether the position is moved to the render bounds first</param>
    public void Draw(Canvas canvas, bool realign)
    {
        // Bounds are computed at most once per flag. They are made ready before realignment, which
        // shifts both the position and the render rectangle by the same amount.
        if (!boundsValid)
        {
            ComputeRenderBounds();
        }
        // With realign, left and top move by their distance to the render bounds' origin. Group
        // members are drawn with realign false, so only the outer call shifts.
        if (realign)
        {
            AlignToRenderBounds();
        }

        // A model with a chart source and a pending redraw takes the form-control path. Every
        // matched control kind returns here, so no shape painter, custom-shape fallback or shadow
        // effects run for it. Control kinds not listed fall through to the kind switch below.
        if (HasModel() && needsRedraw)
        {
            // The chart source's control kind picks among five form-control painters. The Picture
            // control kind uses the default shape painter rather than the rotated picture painter
            // used by the Picture shape kind.
            switch (model.GetChartSource().GetControlKind())
            {
                case ValueKind7.ComboBox:
                    ItemPainter2.DrawDropDownButton(canvas, this);
                    return;
                case ValueKind7.Label:
                case ValueKind7.Button:
                    ItemPainter2.DrawLabelItem(canvas, this);
                    return;
                case ValueKind7.ListBox:
                    ItemPainter2.DrawListItems(canvas, this);
                    return;
                case ValueKind7.Picture:
                    ItemPainter2.DrawDefaultShape(canvas, this);
                    return;
                case ValueKind7.ScrollBar:
                    ItemPainter2.DrawScrollTrack(canvas, this);
                    return;
            }
        }

        // Each kind case returns after its painter, except AutoShape, which breaks out to the
        // style switch. Kinds not listed return without drawing anything.
        switch (GetKind())
        {
            // Group: an optional rotation or flip transform from the model is applied once, then
            // each member is drawn inside its own saved graphics state.
            case ShapeKind6.Group:
                //intersect clip region.
                if (model.GetNormalizedRotation() > 0d || model.IsFlippedHorizontally() || model.IsFlippedVertically())
                {
                    //Get Matrix to rotate the canvas.
                    Matrix matrix = ItemPainter2.GetRotationMatrix(this, true);
                    // The transform is multiplied into the canvas before the loop. Every member's
                    // Save therefore captures a state that already includes it, and each Restore
                    // returns to that rotated state rather than to the state from before the
                    // group.
                    canvas.MultiplyTransform(matrix);
                }

                //draw every shape
                for (int i = 0; i < groupMembers.Count; i++)
                {
                    //Save the graph state.
                    GraphicsState graphicsState = canvas.Save();

                    // The cast fails at run time if the list holds anything other than a Shape2.
                    Shape2 member = (Shape2)groupMembers[i];
                    member.isFirstPass = false;
                    // Members whose model reports the wrap flag are skipped, though their graphics
                    // state is still saved and restored.
                    if (!member.model.GetWrapFlag())
                    {
                        // Embedded members render through their chart item, with the group's
                        // paused and cancelled flags copied onto it first.
                        if (member.isEmbedded)
                        {
                            ChartItem chartItem = member.frame;
                            chartItem.paused = IsPaused();
                            chartItem.cancelled = IsCancelled();

                            // The member's plain bounds are used, not its render bounds, and X and
                            // Y are raised to at least 2. For example, an area at (0.5, 10)
                            // renders at (2, 10), while (3, 10) is unchanged; width and height are
                            // never altered.
                            RectangleF area = member.GetBounds();
                            if (area.X <= 2f)
                                area.X = 2f;

                            if (area.Y <= 2f)
                                area.Y = 2f;

                            chartItem.Render(canvas, area);
                        }
                        else
                        {
                            // Non-embedded members inherit only the paused flag and draw
                            // recursively without realignment. A member that is itself a group
                            // repeats this loop for its own members.
                            member.SetPaused(IsPaused());
                            member.Draw(canvas, false);
                        }
                    }

                    //Restore the graph state.
                    canvas.Restore(graphicsState);
                }
                return;
            // TextShape: eight flowchart styles map to dedicated painters. Any other style uses
            // the model's custom geometry when present, then the donut painter, and otherwise the
            // default shape painter.
            case ShapeKind6.TextShape:
                switch (GetStyle())
                {
                    case ShapeKind2.FlowChartTerminator:
                        ItemPainter2.DrawTerminator(canvas, this);
                        return;
                    case ShapeKind2.FlowChartPreparation:
                        ItemPainter2.DrawHexagon(canvas, this);
                        return;
                    case ShapeKind2.FlowChartDecision:
                        ItemPainter2.DrawDiamond(canvas, this);
                        return;
                    case ShapeKind2.FlowChartOffpageConnector:
                        ItemPainter2.DrawOffPageConnector(canvas, this);
                        return;
                    case ShapeKind2.FlowChartInputOutput:
                        ItemPainter2.DrawInputOutput(canvas, this);
                        return;
                    case ShapeKind2.FlowChartDocument:
                        ItemPainter2.DrawDocument(canvas, this);
                        return;
                    case ShapeKind2.FlowChartMultidocument:
                        ItemPainter2.DrawMultiDocument(canvas, this);
                        return;
                    case ShapeKind2.FlowChartConnector:
                        ItemPainter2.DrawWithoutBorder(canvas, this);
                        return;
                    default:
                        // Custom geometry takes precedence over the style, so a donut style with
                        // custom geometry is drawn as a custom shape.
                        if (model.HasCustomGeometry())
                        {
                            ItemPainter2.DrawCustomShape(canvas, this);
                            return;
                        }
                        if (GetStyle() == ShapeKind2.Donut)
                        {
                            ItemPainter2.DrawDonut(canvas, this);
                            return;
                        }
                        ItemPainter2.DrawDefaultShape(canvas, this);
                        return;
                }
            case ShapeKind6.Line:
                ItemPainter2.DrawLine(canvas, this);
                return;
            case ShapeKind6.TextBox:
                ItemPainter2.DrawTextBox(canvas, this);
                return;
            case ShapeKind6.Oval:
                ItemPainter2.DrawNodeShape(canvas, this);
                return;
            case ShapeKind6.GroupBox:
                ItemPainter2.DrawTabItem(canvas, this);
                return;
            case ShapeKind6.Button:
                ItemPainter2.DrawButtonFrame(canvas, this);
                return;
            // CheckBox and RadioButton share the label painter, the same one used above for the
            // Label and Button control kinds.
            case ShapeKind6.CheckBox:
            case ShapeKind6.RadioButton:
                ItemPainter2.DrawLabelItem(canvas, this);
                return;
            case ShapeKind6.ListBox:
                ItemPainter2.DrawListItems(canvas, this);
                return;
            case ShapeKind6.ComboBox:
                ItemPainter2.DrawDropDownButton(canvas, this);
                return;
            case ShapeKind6.Separator:
                ItemPainter2.DrawSeparatorItem(canvas, this);
                return;
            case ShapeKind6.Callout:
                ItemPainter2.DrawCalloutArrow(canvas, this);
                return;
            case ShapeKind6.ScrollBar:
                ItemPainter2.DrawScrollBarBackground(canvas, this);
                return;
            case ShapeKind6.Spinner:
                ItemPainter2.DrawSpinButtons(canvas, this);
                return;
            case ShapeKind6.Picture:
                ItemPainter2.DrawRotatedPicture(canvas, this);
                return;
            case ShapeKind6.LinkedPicture:
                // The model is replaced in the field, not just for this call, so later bounds
                // computations and draws use the resolved model.
                if ((object)model is ProxyModel)
                {
                    model = ((ProxyModel)(object)model).Resolve();
                }
                ItemPainter2.DrawRotatedPicture(canvas, this);
                return;
            case ShapeKind6.PictureField:
                ItemPainter2.DrawPictureField(canvas, this);
                return;
            // AutoShape is the only kind that reaches the style switch below.
            case ShapeKind6.AutoShape:
                break;
            default:
                return;
        }

        // Style switch for AutoShape. Several styles share a painter, such as RoundRectangle with
        // FlowChartAlternateProcess and Rectangle with FlowChartProcess. Styles not listed fall
        // through to the terminal and shadow-effect steps after the switch.
        switch (GetStyle())
        {
            case ShapeKind2.TextPlainText:
                ItemPainter2.DrawPlainText(canvas, this);
                return;
            case ShapeKind2.SmileyFace:
                ItemPainter2.DrawSmileyFace(canvas, this);
                return;
            case ShapeKind2.RoundRectangle:
            case ShapeKind2.FlowChartAlternateProcess:
                ItemPainter2.DrawRoundRectangle(canvas, this);
                return;
            case ShapeKind2.Rectangle:
            case ShapeKind2.FlowChartProcess:
                ItemPainter2.DrawRectangle(canvas, this);
                return;
            case ShapeKind2.Snip1Rect:
                ItemPainter2.DrawSnip1Rect(canvas, this);
                return;
            case ShapeKind2.IsoscelesTriangle:
            case ShapeKind2.FlowChartExtract:
                ItemPainter2.DrawTriangle(canvas, this);
                return;
            case ShapeKind2.RightTriangle:
                ItemPainter2.DrawRightTriangle(canvas, this);
                return;
            case ShapeKind2.Parallelogram:
                ItemPainter2.DrawParallelogram(canvas, this);
                return;
            case ShapeKind2.Trapezoid:
                ItemPainter2.DrawTrapezoid(canvas, this);
                return;
            case ShapeKind2.Diamond:
            // FlowChartDecision shares the diamond painter here, as it does for the TextShape
            // kind.
            case ShapeKind2.FlowChartDecision:
                ItemPainter2.DrawDiamond(canvas, this);
                return;
            case ShapeKind2.Pentagon:
                ItemPainter2.DrawPentagon(canvas, this);
                return;
            case ShapeKind2.Hexagon:
            case ShapeKind2.FlowChartPreparation:
                ItemPainter2.DrawHexagon(canvas, this);
                return;
            case ShapeKind2.Octagon:
                ItemPainter2.DrawOctagon(canvas, this);
                return;
            case ShapeKind2.Snip2SameRect:
                ItemPainter2.DrawSnip2SameRect(canvas, this);
                return;
            case ShapeKind2.Snip2DiagRect:
                ItemPainter2.DrawSnip2DiagRect(canvas, this);
                return;
            case ShapeKind2.SnipRoundRect:
                ItemPainter2.DrawSnipRoundRect(canvas, this);
                return;
            case ShapeKind2.Round1Rect:
                ItemPainter2.DrawRound1Rect(canvas, this);
                return;
            case ShapeKind2.Round2SameRect:
                ItemPainter2.DrawRound2SameRect(canvas, this);
                return;
            case ShapeKind2.Round2DiagRect:
                ItemPainter2.DrawRound2DiagRect(canvas, this);
                return;
            // StraightConnector and Line share the line painter, as does the Line kind above.
            case ShapeKind2.StraightConnector:
            case ShapeKind2.Line:
                ItemPainter2.DrawLine(canvas, this);
                return;
            case ShapeKind2.WedgeRectCallout:
                ItemPainter2.DrawWedgeRectCallout(canvas, this);
                return;
            case ShapeKind2.WedgeEllipseCallout:
                ItemPainter2.DrawWedgeEllipseCallout(canvas, this);
                return;
            case ShapeKind2.Arrow:
                ItemPainter2.DrawRightArrow(canvas, this);
                return;
            case ShapeKind2.LeftArrow:
                ItemPainter2.DrawLeftArrow(canvas, this);
                return;
            case ShapeKind2.UpArrow:
                ItemPainter2.DrawUpArrow(canvas, this);
                return;
            case ShapeKind2.DownArrow:
                ItemPainter2.DrawDownArrow(canvas, this);
                return;
            case ShapeKind2.LeftRightArrow:
                ItemPainter2.DrawLeftRightArrow(canvas, this);
                return;
            case ShapeKind2.UpDownArrow:
                ItemPainter2.DrawUpDownArrow(canvas, this);
                return;
            case ShapeKind2.Cube:
                ItemPainter2.DrawCube(canvas, this);
                return;
            case ShapeKind2.Can:
                ItemPainter2.DrawCan(canvas, this);
                return;
            case ShapeKind2.FlowChartOr:
                ItemPainter2.DrawFlowChartOr(canvas, this);
                return;
            case ShapeKind2.Plus:
                ItemPainter2.DrawPlus(canvas, this);
                return;
            case ShapeKind2.DiagStripe:
                ItemPainter2.DrawDiagStripe(canvas, this);
                return;
            case ShapeKind2.NonIsoscelesTrapezoid:
                ItemPainter2.DrawNonIsoscelesTrapezoid(canvas, this);
                return;
            case ShapeKind2.Plaque:
                ItemPainter2.DrawPlaque(canvas, this);
                return;
            case ShapeKind2.Arc:
                ItemPainter2.DrawArc(canvas, this);
                return;
            case ShapeKind2.Corner:
                ItemPainter2.DrawCorner(canvas, this);
                return;
            case ShapeKind2.HalfFrame:
                ItemPainter2.DrawHalfFrame(canvas, this);
                return;
            case ShapeKind2.BentConnector2:
                ItemPainter2.DrawBentConnector2(canvas, this);
                return;
            case ShapeKind2.BentConnector4:
                ItemPainter2.DrawBentConnector4(canvas, this);
                return;
            case ShapeKind2.BentConnector5:
                ItemPainter2.DrawBentConnector5(canvas, this);
                return;
            case ShapeKind2.BentConnector3:
                ItemPainter2.DrawBentConnector3(canvas, this);
                return;
            case ShapeKind2.BracketPair:
                ItemPainter2.DrawBracketPair(canvas, this);
                return;
            case ShapeKind2.BracePair:
                ItemPainter2.DrawBracePair(canvas, this);
                return;
            case ShapeKind2.MathPlus:
                ItemPainter2.DrawMathPlus(canvas, this);
                return;
            case ShapeKind2.MathMinus:
                ItemPainter2.DrawMathMinus(canvas, this);
                return;
            case ShapeKind2.MathMultiply:
                ItemPainter2.DrawMathMultiply(canvas, this);
                return;
            case ShapeKind2.MathEqual:
                ItemPainter2.DrawMathEqual(canvas, this);
                return;
            case ShapeKind2.MathDivide:
                ItemPainter2.DrawMathDivide(canvas, this);
                return;
            case ShapeKind2.LeftBrace:
                ItemPainter2.DrawLeftBrace(canvas, this);
                return;
            case ShapeKind2.RightBrace:
                ItemPainter2.DrawRightBrace(canvas, this);
                return;
            case ShapeKind2.Heptagon:
                ItemPainter2.DrawHeptagon(canvas, this);
                return;
            case ShapeKind2.Decagon:
                ItemPainter2.DrawDecagon(canvas, this);
                return;
            case ShapeKind2.Dodecagon:
                ItemPainter2.DrawDodecagon(canvas, this);
                return;
            case ShapeKind2.Frame:
                ItemPainter2.DrawFrame(canvas, this);
                return;
            case ShapeKind2.Chord:
                ItemPainter2.DrawChord(canvas, this);
                return;
            case ShapeKind2.Teardrop:
                ItemPainter2.DrawTeardrop(canvas, this);
                return;
            case ShapeKind2.Heart:
                ItemPainter2.DrawHeart(canvas, this);
                return;
            case ShapeKind2.LightningBolt:
                ItemPainter2.DrawLightningBolt(canvas, this);
                return;
            case ShapeKind2.Bevel:
                ItemPainter2.DrawBevel(canvas, this);
                return;
            case ShapeKind2.Donut:
                ItemPainter2.DrawDonut(canvas, this);
                return;
            case ShapeKind2.BlockArc:
                ItemPainter2.DrawBlockArc(canvas, this);
                return;
            case ShapeKind2.FoldedCorner:
                ItemPainter2.DrawFoldedCorner(canvas, this);
                return;
            case ShapeKind2.FlowChartConnector:
                ItemPainter2.DrawWithoutBorder(canvas, this);
                return;
            case ShapeKind2.FlowChartPunchedCard:
                ItemPainter2.DrawPunchedCard(canvas, this);
                return;
            case ShapeKind2.FlowChartPredefinedProcess:
                ItemPainter2.DrawPredefinedProcess(canvas, this);
                return;
            case ShapeKind2.FlowChartInternalStorage:
                ItemPainter2.DrawInternalStorage(canvas, this);
                return;
            case ShapeKind2.FlowChartTerminator:
                ItemPainter2.DrawTerminator(canvas, this);
                return;
            case ShapeKind2.FlowChartManualInput:
                ItemPainter2.DrawManualInput(canvas, this);
                return;
            case ShapeKind2.FlowChartManualOperation:
                ItemPainter2.DrawManualOperation(canvas, this);
                return;
            case ShapeKind2.FlowChartOffpageConnector:
                ItemPainter2.DrawOffPageConnector(canvas, this);
                return;
            case ShapeKind2.FlowChartPunchedTape:
                ItemPainter2.DrawPunchedTape(canvas, this);
                return;
            case ShapeKind2.FlowChartSummingJunction:
                ItemPainter2.DrawSummingJunction(canvas, this);
                return;
            case ShapeKind2.FlowChartCollate:
                ItemPainter2.DrawCollate(canvas, this);
                return;
            case ShapeKind2.FlowChartDocument:
                ItemPainter2.DrawDocument(canvas, this);
                return;
            case ShapeKind2.FlowChartMultidocument:
                ItemPainter2.DrawMultiDocument(canvas, this);
                return;
            case ShapeKind2.FlowChartInputOutput:
                ItemPainter2.DrawInputOutput(canvas, this);
                return;
            case ShapeKind2.FlowChartSort:
                ItemPainter2.DrawSort(canvas, this);
                return;
            case ShapeKind2.FlowChartMerge:
                ItemPainter2.DrawMerge(canvas, this);
                return;
            case ShapeKind2.FlowChartOnlineStorage:
                ItemPainter2.DrawOnlineStorage(canvas, this);
                return;
            case ShapeKind2.FlowChartDelay:
                ItemPainter2.DrawDelay(canvas, this);
                return;
            case ShapeKind2.FlowChartMagneticTape:
                ItemPainter2.DrawMagneticTape(canvas, this);
                return;
            case ShapeKind2.FlowChartMagneticDisk:
                ItemPainter2.DrawMagneticDisk(canvas, this);
                return;
            case ShapeKind2.FlowChartMagneticDrum:
                ItemPainter2.DrawMagneticDrum(canvas, this);
                return;
            case ShapeKind2.FlowChartDisplay:
                ItemPainter2.DrawDisplay(canvas, this);
                return;
            case ShapeKind2.IrregularSeal1:
                ItemPainter2.DrawIrregularSeal1(canvas, this);
                return;
            case ShapeKind2.IrregularSeal2:
                ItemPainter2.DrawIrregularSeal2(canvas, this);
                return;
            case ShapeKind2.QuadArrow:
                ItemPainter2.DrawQuadArrow(canvas, this);
                return;
            case ShapeKind2.Pie:
                ItemPainter2.DrawPie(canvas, this);
                return;
            case ShapeKind2.Sun:
                ItemPainter2.DrawSun(canvas, this);
                return;
            case ShapeKind2.LeftRightUpArrow:
                ItemPainter2.DrawLeftRightUpArrow(canvas, this);
                return;
            case ShapeKind2.BentArrow:
                ItemPainter2.DrawBentArrow(canvas, this);
                return;
            case ShapeKind2.UturnArrow:
                ItemPainter2.DrawUturnArrow(canvas, this);
                return;
            case ShapeKind2.LeftUpArrow:
                ItemPainter2.DrawLeftUpArrow(canvas, this);
                return;
            case ShapeKind2.BentUpArrow:
                ItemPainter2.DrawBentUpArrow(canvas, this);
                return;
            case ShapeKind2.CurvedRightArrow:
                ItemPainter2.DrawCurvedRightArrow(canvas, this);
                return;
            case ShapeKind2.NotchedRightArrow:
                ItemPainter2.DrawNotchedRightArrow(canvas, this);
                return;
            case ShapeKind2.HomePlate:
                ItemPainter2.DrawHomePlate(canvas, this);
                return;
            case ShapeKind2.Chevron:
                ItemPainter2.DrawChevron(canvas, this);
                return;
            case ShapeKind2.RightArrowCallout:
                ItemPainter2.DrawRightArrowCallout(canvas, this);
                return;
            case ShapeKind2.DownArrowCallout:
                ItemPainter2.DrawDownArrowCallout(canvas, this);
                return;
            case ShapeKind2.Moon:
                ItemPainter2.DrawMoon(canvas, this);
                return;
            case ShapeKind2.Seal4:
                ItemPainter2.DrawSeal4(canvas, this);
                return;
            case ShapeKind2.Star:
                ItemPainter2.DrawStar(canvas, this);
                return;
            case ShapeKind2.Star6:
                ItemPainter2.DrawStar6(canvas, this);
                return;
            case ShapeKind2.Star7:
                ItemPainter2.DrawStar7(canvas, this);
                return;
            case ShapeKind2.Seal8:
                ItemPainter2.DrawSeal8(canvas, this);
                return;
            case ShapeKind2.Star10:
                ItemPainter2.DrawStar10(canvas, this);
                return;
            case ShapeKind2.Star12:
                ItemPainter2.DrawStar12(canvas, this);
                return;
            case ShapeKind2.Seal16:
                ItemPainter2.DrawSeal16(canvas, this);
                return;
            case ShapeKind2.Seal24:
                ItemPainter2.DrawSeal24(canvas, this);
                return;
            case ShapeKind2.Seal32:
                ItemPainter2.DrawSeal32(canvas, this);
                return;
            case ShapeKind2.WedgeRoundRectCallout:
                ItemPainter2.DrawWedgeRoundRectCallout(canvas, this);
                return;
            case ShapeKind2.NoSmoking:
                ItemPainter2.DrawNoSmoking(canvas, this);
                return;
            case ShapeKind2.MathNotEqual:
                ItemPainter2.DrawMathNotEqual(canvas, this);
                return;
            case ShapeKind2.LeftArrowCallout:
                ItemPainter2.DrawLeftArrowCallout(canvas, this);
                return;
            case ShapeKind2.UpArrowCallout:
                ItemPainter2.DrawUpArrowCallout(canvas, this);
                return;
            case ShapeKind2.LeftRightArrowCallout:
                ItemPainter2.DrawLeftRightArrowCallout(canvas, this);
                return;
            case ShapeKind2.QuadArrowCallout:
                ItemPainter2.DrawQuadArrowCallout(canvas, this);
                return;
            case ShapeKind2.StripedRightArrow:
                ItemPainter2.DrawStripedRightArrow(canvas, this);
                return;
            case ShapeKind2.BorderCallout90:
                ItemPainter2.DrawBorderCallout90(canvas, this);
                return;
            case ShapeKind2.BorderCallout1:
                ItemPainter2.DrawBorderCallout1(canvas, this);
                return;
            case ShapeKind2.BorderCallout2:
                ItemPainter2.DrawBorderCallout2(canvas, this);
                return;
            case ShapeKind2.Callout90:
                ItemPainter2.DrawCallout90(canvas, this);
                return;
            case ShapeKind2.Callout1:
                ItemPainter2.DrawCallout1(canvas, this);
                return;
            case ShapeKind2.Callout2:
                ItemPainter2.DrawCallout2(canvas, this);
                return;
            case ShapeKind2.AccentBorderCallout90:
                ItemPainter2.DrawAccentBorderCallout90(canvas, this);
                return;
            case ShapeKind2.AccentBorderCallout1:
                ItemPainter2.DrawAccentBorderCallout1(canvas, this);
                return;
            case ShapeKind2.AccentBorderCallout2:
                ItemPainter2.DrawAccentBorderCallout2(canvas, this);
                return;
            case ShapeKind2.AccentCallout90:
                ItemPainter2.DrawAccentCallout90(canvas, this);
                return;
            case ShapeKind2.AccentCallout1:
                ItemPainter2.DrawAccentCallout1(canvas, this);
                return;
            case ShapeKind2.AccentCallout2:
                ItemPainter2.DrawAccentCallout2(canvas, this);
                return;
            case ShapeKind2.CloudCallout:
                ItemPainter2.DrawCloudCallout(canvas, this);
                return;
            case ShapeKind2.VerticalScroll:
                ItemPainter2.DrawVerticalScroll(canvas, this);
                return;
            case ShapeKind2.HorizontalScroll:
                ItemPainter2.DrawHorizontalScroll(canvas, this);
                return;
            case ShapeKind2.Ribbon2:
                ItemPainter2.DrawRibbon2(canvas, this);
                return;
            case ShapeKind2.Ribbon:
                ItemPainter2.DrawRibbon(canvas, this);
                return;
            case ShapeKind2.Wave:
                ItemPainter2.DrawWave(canvas, this);
                return;
            case ShapeKind2.DoubleWave:
                ItemPainter2.DrawDoubleWave(canvas, this);
                return;
            case ShapeKind2.CurvedConnector3:
                ItemPainter2.DrawCurvedConnector3(canvas, this);
                return;
            case ShapeKind2.CurvedConnector2:
                ItemPainter2.DrawCurvedConnector2(canvas, this);
                return;
            case ShapeKind2.CurvedConnector4:
                ItemPainter2.DrawCurvedConnector4(canvas, this);
                return;
            case ShapeKind2.CurvedUpArrow:
                ItemPainter2.DrawCurvedUpArrow(canvas, this);
                return;
            case ShapeKind2.CurvedDownArrow:
                ItemPainter2.DrawCurvedDownArrow(canvas, this);
                return;
            case ShapeKind2.CurvedLeftArrow:
                ItemPainter2.DrawCurvedLeftArrow(canvas, this);
                return;
            // NotPrimitive is drawn from custom geometry, with the same painter that TextShape
            // uses when the model has custom geometry.
            case ShapeKind2.NotPrimitive:
                ItemPainter2.DrawCustomShape(canvas, this);
                return;
            case ShapeKind2.LeftBracket:
                ItemPainter2.DrawLeftBracket(canvas, this);
                return;
            case ShapeKind2.RightBracket:
                ItemPainter2.DrawRightBracket(canvas, this);
                return;
            case ShapeKind2.CircularArrow:
                ItemPainter2.DrawCircularArrow(canvas, this);
                return;
            case ShapeKind2.Funnel:
                ItemPainter2.DrawFunnel(canvas, this);
                return;
            // HostControl picks a painter from the model's own kind: Terminal, Panel or Header.
            // Any other model kind draws nothing and still returns.
            case ShapeKind2.HostControl:
                if (ShapeKind4.Terminal == model.GetKind())
                {
                    ItemPainter2.DrawTerminalItem(canvas, this);
                    return;
                }
                if (ShapeKind4.Panel == model.GetKind())
                {
                    ItemPainter2.DrawPanelItem(canvas, this);
                    return;
                }
                if (ShapeKind4.Header == model.GetKind())
                {
                    ItemPainter2.DrawHeaderBar(canvas, this);
                }
                return;
            case ShapeKind2.PieWedge:
                ItemPainter2.DrawPieWedge(canvas, this);
                return;
            case ShapeKind2.SquareTabs:
                ItemPainter2.DrawSquareTabs(canvas, this);
                return;
            case ShapeKind2.Gear6:
                ItemPainter2.DrawGear6(canvas, this);
                return;
            case ShapeKind2.EllipseRibbon:
                ItemPainter2.DrawEllipseRibbon(canvas, this);
                return;
            case ShapeKind2.EllipseRibbon2:
                ItemPainter2.DrawEllipseRibbon2(canvas, this);
                return;
            case ShapeKind2.Cloud:
                ItemPainter2.DrawCloud(canvas, this);
                return;
            // TextSlantUp: on the first draw whose model has a linked text frame, a text engine
            // and a scene are built. Scene is assigned inside the block, so the setup runs once
            // per shape, and every draw then paints through DrawTextBox.
            case ShapeKind2.TextSlantUp:
                if (scene == null && model.HasLinkedTextFrame() && engine == null)
                {
                    engine = ShapeWriter.CreateFromSource(model.GetParagraphFormat(), host, this);
                    // The text color takes the fill color before the fill is hidden below.
                    textColor = GetHandler().GetColor();

                    // The engine gets its own fill settings, copied field by field from the
                    // shape's fill: fill type, color and hidden state. The shape's own fill is
                    // hidden afterwards, so the copy must come first or the engine would inherit
                    // the hidden state.
                    engine.SetFormatState(new FillSettings(this));
                    engine.GetFormatState().fillType = GetHandler().fillType;
                    engine.GetFormatState().SetColor(GetHandler().GetColor());
                    engine.GetFormatState().SetHidden(GetHandler().IsHidden());
                    GetHandler().SetHidden(true);

                    // The same copy-then-hide order applies to the outline: color, dash style and
                    // hidden state go to a new ArrowSpec before the shape's outline is hidden.
                    // From then on, outline checks such as InflateByOutline see it as hidden.
                    engine.SetWriter(new ArrowSpec(this));
                    engine.GetWriter().SetColor(GetOutline().GetColor());
                    engine.GetWriter().SetDashStyle(GetOutline().GetDashStyle());
                    engine.GetWriter().SetHidden(GetOutline().IsHidden());
                    GetOutline().SetHidden(true);

                    // The scene records the shape's current style, and IsConnectorLike later tests
                    // this recorded type.
                    Scene3D textScene = new Scene3D();
                    textScene.SetShapeType(GetStyle());
                    scene = textScene;

                    // The text is replaced by the label title. A FontSpec built from the host's
                    // worksheets and the label's visibility, enabled state, description and
                    // priority then yields the font for that text.
                    text = label.GetTitle();
                    FontSpec fontSpec = new FontSpec(GetHost().GetWorksheets(), (object)null, true);
                    fontSpec.SetVisible(label.GetIsVisible());
                    fontSpec.SetEnabled(label.GetIsEnabled());
                    fontSpec.SetDescription(label.GetDescription());
                    fontSpec.SetPriority(label.GetPriority());
                    SetFont(ExportHelper.CreateFontForItem(text, fontSpec, (RenderOptions5)null, (string)null));
                }
                ItemPainter2.DrawTextBox(canvas, this);
                return;
            // CurvedConnector5 returns without drawing and also skips the terminal and
            // shadow-effect steps.
            case ShapeKind2.CurvedConnector5:
                return;
        }

        // Reached only by styles the switch does not list. A terminal with items adds a
        // custom-shape pass, and shadow effects are painted afterwards, so both can apply to one
        // shape.
        if (GetTerminal() != null && GetTerminal().GetItems().Count > 0)
        {
            ItemPainter2.DrawCustomShape(canvas, this);
        }
        if (shadowEffects != null)
        {
            ItemPainter2.DrawShadowEffects(canvas, this);
        }
    }

    /// <summary>
    /// Compute the bounds used for rendering.
    /// </summary>
    private void ComputeRenderBounds()
    {
        // Starts from the plain position and size. Each kind branch below either pads this
        // rectangle or replaces it with one computed by a helper, and the shadow extent is added
        // at the end for every kind.
        RectangleF bounds = GetBounds();
        renderBounds = new RectangleF(bounds.X, bounds.Y, bounds.Width, bounds.Height);
        // The outline width is read even when the outline is hidden. Some branches check
        // visibility before padding, while others pad regardless, such as Oval, Group and most
        // connectors.
        float weight = GetOutline().GetWidth();
        float half = weight / 2f;

        switch (GetKind())
        {
            // The rotation padding helper is called for every oval angle, including 0. Half the
            // outline width is then added on each side: a 2-point outline adds 1 on every side and
            // 2 to width and height.
            case ShapeKind6.Oval:
                renderBounds = CanvasPainter.InflateBoundsBy(renderBounds, GetAngle());
                renderBounds.Inflate(half, half);
                break;
            case ShapeKind6.TextBox:
            case ShapeKind6.TextShape:
                // Only the size is replaced by the measured text block; the location stays at left
                // and top.
                renderBounds.Size = ExportHelper.MeasureTextBlock(this);
                // A rotation other than 0 or 180 pads the rotated extent plus half the outline.
                // Unrotated text gets half-outline padding through InflateByOutline, which is
                // skipped when cancelled or when the outline is hidden.
                if (GetAngle() != 0 && GetAngle() != 180)
                {
                    renderBounds = CanvasPainter.InflateBoundsBy(renderBounds, GetAngle());
                    renderBounds.Inflate(half, half);
                }
                else if (!IsCancelled())
                {
                    renderBounds = InflateByOutline(renderBounds);
                }
                break;
            case ShapeKind6.CheckBox:
            case ShapeKind6.RadioButton:
                {
                    float border = 0f;
                    if (!GetOutline().IsHidden())
                    {
                        // A visible outline grows the box by its full width on every side, not
                        // half. That width is also kept as the border used in the text test.
                        border = weight;
                        renderBounds.Inflate(weight, weight);
                    }
                    if (string.IsNullOrEmpty(GetText()))
                    {
                        break;
                    }
                    // The wrap area is at least one point wider than the control and at least as
                    // wide as a fixed sample string from StringPool. Its height is the control
                    // height minus 10, raised to the sample height when smaller.
                    float boxOffset = 5f;
                    float gap = 10f;
                    float maxWidth = GetWidth() + 1f;
                    SizeF sample = GetMeasurer().MeasureString(StringPool.Lookup(-187829861), GetFont());
                    if (maxWidth < sample.Width)
                    {
                        maxWidth = sample.Width;
                    }
                    float maxHeight = GetHeight() - 10f;
                    if (maxHeight <= sample.Height)
                    {
                        maxHeight = sample.Height;
                    }
                    SizeF textSize = GetMeasurer().MeasureString(GetText(), GetFont(), new SizeF(maxWidth, maxHeight));
                    // The text needs its width plus 5, 10 and 1 points; when that exceeds width
                    // plus border, only the right edge moves. Example: width 80, border 1 and text
                    // 70 wide give 70 + 16 = 86 > 81, so the rectangle grows by 5.
                    if (textSize.Width + boxOffset + gap + 1f > GetWidth() + border)
                    {
                        renderBounds.Width += textSize.Width + boxOffset + gap + 1f - (GetWidth() + border);
                    }
                    break;
                }
            case ShapeKind6.Line:
                renderBounds = BrushTransforms.GetShapeBounds(this);
                break;
            // A caption wider than the box, with 8 points of padding, widens it. The top then
            // rises by half the font height and the height grows by the same amount, so the bottom
            // edge stays: a font 12 high moves Y up 6 and adds 6 to height.
            case ShapeKind6.GroupBox:
                if (!string.IsNullOrEmpty(GetText()))
                {
                    float captionPadding = 8f;
                    SizeF captionSize = GetMeasurer().MeasureString(GetText(), GetFont());
                    if (captionSize.Width + captionPadding > GetWidth())
                    {
                        renderBounds.Width += captionSize.Width + captionPadding - GetWidth();
                    }
                    float fontHeight = GetFont().Height;
                    renderBounds.Y -= fontHeight / 2f;
                    renderBounds.Height += fontHeight / 2f;
                }
                // Group boxes get a fixed half-point margin on each side, independent of the
                // outline width.
                renderBounds.Inflate(0.5f, 0.5f);
                break;
            // Buttons, list boxes and combo boxes get the same fixed half-point margin, with no
            // caption handling.
            case ShapeKind6.Button:
            case ShapeKind6.ListBox:
            case ShapeKind6.ComboBox:
                renderBounds.Inflate(0.5f, 0.5f);
                break;
            // Pictures rotated to anything but 0 or 180 take the rotated extent of the plain
            // bounds, unless cancelled. A visible outline then adds its full width on every side.
            case ShapeKind6.Picture:
                if (GetAngle() != 0 && GetAngle() != 180 && !IsCancelled())
                {
                    renderBounds = CanvasPainter.InflateBoundsBy(GetBounds(), GetAngle());
                }
                if (!GetOutline().IsHidden())
                {
                    renderBounds.Inflate(weight, weight);
                }
                break;
            // PictureField gets only outline padding. Unlike Picture, it is never padded for
            // rotation here, though the layout computation does pad it.
            case ShapeKind6.PictureField:
                if (!GetOutline().IsHidden())
                {
                    renderBounds.Inflate(weight, weight);
                }
                break;
            // Groups grow by the outline width on the right and bottom only; the origin is
            // unchanged.
            case ShapeKind6.Group:
                renderBounds.Width += weight;
                renderBounds.Height += weight;
                break;
            // Callout bounds come from the label-bounds helper with false; the layout computation
            // calls it with true.
            case ShapeKind6.Callout:
                renderBounds = BrushTransforms.GetLabelBounds(this, false);
                break;
            case ShapeKind6.AutoShape:
                switch (GetStyle())
                {
                    // LeftBrace is padded only for rotation other than 0 or 180 and never gets
                    // outline padding here.
                    case ShapeKind2.LeftBrace:
                        if (GetAngle() != 0 && GetAngle() != 180)
                        {
                            renderBounds = CanvasPainter.InflateBoundsBy(GetBounds(), GetAngle());
                        }
                        break;
                    // Lines use the shape-bounds helper. At exactly 90 or 270 degrees with
                    // swapAxes set, width and height trade places; other angles, such as 89, are
                    // left as returned.
                    case ShapeKind2.Line:
                        renderBounds = BrushTransforms.GetShapeBounds(this);
                        if (swapAxes && (GetAngle() == 90 || GetAngle() == 270))
                        {
                            float swappedWidth = renderBounds.Height;
                            float swappedHeight = renderBounds.Width;
                            renderBounds.Width = swappedWidth;
                            renderBounds.Height = swappedHeight;
                        }
                        break;
                    case ShapeKind2.StraightConnector:
                        renderBounds = BrushTransforms.GetShapeBounds(this);
                        // Straight connectors swap only when the outline is also at most 1 point
                        // wide; lines have no such condition.
                        if (swapAxes && weight <= 1f && (GetAngle() == 90 || GetAngle() == 270))
                        {
                            float swappedWidth = renderBounds.Height;
                            float swappedHeight = renderBounds.Width;
                            renderBounds.Width = swappedWidth;
                            renderBounds.Height = swappedHeight;
                        }
                        break;
                    // Curved connectors thinner than one point in a direction grow by 2 points
                    // there, both in this rectangle and in the shape's own width or height. A
                    // helper overwrites the rectangle straight after, so the lasting effect is the
                    // change to the size fields.
                    case ShapeKind2.CurvedConnector2:
                    case ShapeKind2.CurvedConnector3:
                    case ShapeKind2.CurvedConnector4:
                    case ShapeKind2.CurvedConnector5:
                        if (GetWidth() <= 1f)
                        {
                            renderBounds.Width += 2f;
                            width += 2f;
                        }
                        if (GetHeight() <= 1f)
                        {
                            renderBounds.Height += 2f;
                            height += 2f;
                        }
                        // Angles above 0 other than 180 use the computed inflated bounds, while 0
                        // and 180 use the plain inflated bounds. An angle of 360 counts as rotated
                        // here.
                        if (GetAngle() > 0 && GetAngle() != 180)
                        {
                            renderBounds = BrushTransforms.ComputeInflatedBounds(this);
                        }
                        else
                        {
                            renderBounds = BrushTransforms.GetInflatedBounds(this);
                        }
                        // The result is copied to cachedBounds, which GetCachedBounds exposes.
                        cachedBounds = ExportHelper.CopyRectangleF(renderBounds);
                        break;
                    case ShapeKind2.BentConnector3:
                        {
                            // BentConnector3 has one adjust value. Each arrowhead contributes an
                            // extent of weight times (arrow width minus 1) over 2: a 2-point line
                            // with an arrow 3 wide gives 2 * 2 / 2 = 2.
                            float beginExtent = 0f;
                            float endExtent = 0f;
                            if (GetOutline().GetBeginArrowType() != ArrowheadStyle.None)
                            {
                                SizeF arrowSize = BrushTransforms.GetArrowSize(GetOutline().GetBeginArrowType(), GetOutline().GetBeginArrowWidth(), GetOutline().GetBeginArrowLength(), GetOutline());
                                beginExtent += weight * (arrowSize.Width - 1f) / 2f;
                            }
                            if (GetOutline().GetEndArrowType() != ArrowheadStyle.None)
                            {
                                SizeF arrowSize = BrushTransforms.GetArrowSize(GetOutline().GetEndArrowType(), GetOutline().GetEndArrowWidth(), GetOutline().GetEndArrowLength(), GetOutline());
                                endExtent += weight * (arrowSize.Width - 1f) / 2f;
                            }
                            float lineWidth = GetWidth();
                            // A zero-width connector takes its leg length from the model's sweep
                            // fraction instead of the width.
                            if (lineWidth == 0f)
                            {
                                lineWidth = (float)BrushTransforms.GetSweepFraction(model, true);
                            }
                            // The arc bounds from the helper provide both the size that is padded
                            // and the origin that is offset below.
                            RectangleF arcBounds = BrushTransforms.GetArcBounds(this);
                            float beginExcess = 0f;
                            float endExcess = 0f;
                            // Excess is the part of an arrow extent that overruns the arc height.
                            // With both arrows, only the larger counts, and only as its lead over
                            // the other: begin 4, end 1 and height 3 give a begin excess of 3.
                            // With one arrow, it is measured against the height: begin 5 and
                            // height 3 give 2.
                            if (0f < beginExtent && 0f < endExtent)
                            {
                                if (beginExtent > arcBounds.Height && beginExtent > endExtent)
                                {
                                    beginExcess = beginExtent - endExtent;
                                }
                                else if (endExtent > arcBounds.Height && beginExtent < endExtent)
                                {
                                    endExcess = endExtent - beginExtent;
                                }
                            }
                            else if (0f < beginExtent && beginExtent > arcBounds.Height)
                            {
                                beginExcess = beginExtent - arcBounds.Height;
                            }
                            else if (0f < endExtent && endExtent > arcBounds.Height)
                            {
                                endExcess = endExtent - arcBounds.Height;
                            }
                            // Without adjust values the elbow sits at 50000, half of the 100000
                            // scale used below.
                            long adjust = 50000L;
                            if (GetAdjustments() != null)
                            {
                                adjust = Convert.ToInt64(GetAdjustments().values[0]);
                            }
                            long scale = 100000L;
                            // The second leg is the share of the line beyond the elbow: line width
                            // 100 with adjust 80000 gives 100 * 20000 / 100000 = 20. It counts as
                            // short when its absolute value is below the outline width, and a
                            // short leg is treated like an elbow at 100000.
                            float secondLeg = lineWidth * (100000L - adjust) / scale;
                            bool shortSecondLeg = Math.Abs(secondLeg) < weight;

                            float widthPad = 0f;
                            float heightPad = 0f;
                            // An elbow at 0 pads the width by the begin extent and the height by
                            // the end extent. An elbow at 100000, or a short second leg, swaps
                            // them, and every other value puts both extents and both excesses into
                            // the height.
                            if (adjust == 0L)
                            {
                                widthPad = beginExtent;
                                heightPad = endExtent;
                            }
                            else if (100000L == adjust || shortSecondLeg)
                            {
                                widthPad = endExtent;
                                heightPad = beginExtent;
                            }
                            else
                            {
                                heightPad = beginExtent + endExtent + beginExcess + endExcess;
                            }

                            // This chain tests 50000 before the short-leg case, while the chain
                            // above tests the short leg first. An elbow at exactly 50000 with a
                            // short second leg therefore takes its extents from the 100000 branch
                            // above but its weight padding from the 50000 branch here.
                            if (adjust == 0L)
                            {
                                heightPad += half;
                                widthPad += half;
                            }
                            else if (50000L == adjust)
                            {
                                heightPad += weight;
                            }
                            else if (100000L == adjust || shortSecondLeg)
                            {
                                heightPad += half;
                                widthPad += half;
                            }
                            else if (0L > adjust)
                            {
                                heightPad += weight;
                                widthPad += half;
                            }
                            else if (100000L < adjust)
                            {
                                heightPad += weight;
                                widthPad += half;
                            }
                            else if (0L < adjust && adjust < 100000L)
                            {
                                heightPad += weight;
                            }
                            // Outlines thinner than 2 points add one more point of height.
                            if (2f > weight)
                            {
                                heightPad++;
                            }

                            // The origin moves up, or left for an elbow at 0, by half the outline
                            // plus the begin extent. For an elbow at 50000 the end excess is
                            // subtracted as well, and the test order matches the weight chain.
                            float offsetX = 0f;
                            float offsetY = 0f;
                            if (adjust == 0L)
                            {
                                offsetX -= half + beginExtent;
                            }
                            else if (50000L == adjust)
                            {
                                offsetY -= half + beginExtent + endExcess;
                            }
                            else if (100000L == adjust || shortSecondLeg)
                            {
                                offsetY -= half + beginExtent;
                            }
                            else if (0L > adjust)
                            {
                                offsetX -= half;
                                offsetY -= half + beginExtent;
                            }
                            else if (100000L < adjust)
                            {
                                offsetY -= half + beginExtent;
                            }
                            else if (0L < adjust && adjust < 100000L)
                            {
                                offsetY -= half + beginExtent;
                            }

                            // RotateExtent turns the padded arc size into its rotated bounding
                            // extent, and the origin is shifted by the offsets.
                            float rotatedWidth = arcBounds.Width;
                            float rotatedHeight = arcBounds.Height;
                            RotateExtent(GetAngle(), ref rotatedWidth, ref rotatedHeight, widthPad, heightPad);
                            arcBounds = new RectangleF(arcBounds.X + offsetX, arcBounds.Y + offsetY, rotatedWidth, rotatedHeight);
                            renderBounds = arcBounds;
                            cachedBounds = ExportHelper.CopyRectangleF(renderBounds);
                            break;
                        }
                    // BentConnector4 pads by half of each raw arrow width, without the weight
                    // scaling the other bent connectors use. The end pad goes to the width and the
                    // begin pad to the height.
                    case ShapeKind2.BentConnector4:
                        {
                            float endPad = 0f;
                            float beginPad = 0f;
                            if (GetOutline().GetBeginArrowType() != ArrowheadStyle.None)
                            {
                                SizeF arrowSize = BrushTransforms.GetArrowSize(GetOutline().GetBeginArrowType(), GetOutline().GetBeginArrowWidth(), GetOutline().GetBeginArrowLength(), GetOutline());
                                beginPad += arrowSize.Width / 2f;
                            }
                            if (GetOutline().GetEndArrowType() != ArrowheadStyle.None)
                            {
                                SizeF arrowSize = BrushTransforms.GetArrowSize(GetOutline().GetEndArrowType(), GetOutline().GetEndArrowWidth(), GetOutline().GetEndArrowLength(), GetOutline());
                                endPad += arrowSize.Width / 2f;
                            }
                            RectangleF marginBounds = BrushTransforms.GetBoundsWithMargin(this);
                            float rotatedWidth = marginBounds.Width;
                            float rotatedHeight = marginBounds.Height;
                            RotateExtent(GetAngle(), ref rotatedWidth, ref rotatedHeight, endPad, beginPad);
                            marginBounds = new RectangleF(marginBounds.X, marginBounds.Y, rotatedWidth, rotatedHeight);
                            renderBounds = marginBounds;
                            cachedBounds = ExportHelper.CopyRectangleF(renderBounds);
                            break;
                        }
                    // BentConnector2 uses the same extents and pairwise excess test as
                    // BentConnector3. A single overrunning arrow's excess, however, is its extent
                    // plus half the outline rather than its overrun of the curve height. An end
                    // arrow that wins also sets endDominant.
                    case ShapeKind2.BentConnector2:
                        {
                            RectangleF curveBounds = BrushTransforms.GetCurveBounds(this);
                            float beginExtent = 0f;
                            float endExtent = 0f;
                            if (GetOutline().GetBeginArrowType() != ArrowheadStyle.None)
                            {
                                SizeF arrowSize = BrushTransforms.GetArrowSize(GetOutline().GetBeginArrowType(), GetOutline().GetBeginArrowWidth(), GetOutline().GetBeginArrowLength(), GetOutline());
                                beginExtent += weight * (arrowSize.Width - 1f) / 2f;
                            }
                            if (GetOutline().GetEndArrowType() != ArrowheadStyle.None)
                            {
                                SizeF arrowSize = BrushTransforms.GetArrowSize(GetOutline().GetEndArrowType(), GetOutline().GetEndArrowWidth(), GetOutline().GetEndArrowLength(), GetOutline());
                                endExtent += weight * (arrowSize.Width - 1f) / 2f;
                            }
                            bool endDominant = false;
                            float beginExcess = 0f;
                            float endExcess = 0f;
                            if (0f < beginExtent && 0f < endExtent)
                            {
                                if (beginExtent > curveBounds.Height && beginExtent > endExtent)
                                {
                                    beginExcess = beginExtent - endExtent;
                                }
                                else if (endExtent > curveBounds.Height && beginExtent < endExtent)
                                {
                                    endExcess = endExtent - beginExtent;
                                    endDominant = true;
                                }
                            }
                            else if (0f < beginExtent && beginExtent > curveBounds.Height)
                            {
                                beginExcess = beginExtent + half;
                            }
                            else if (0f < endExtent && endExtent > curveBounds.Height)
                            {
                                endExcess = endExtent + half;
                                endDominant = true;
                            }
                            // When the end dominates, both extents and both excesses go into the
                            // height and the width gets only half the outline; otherwise the end
                            // extent pads the width.
                            float widthPad;
                            float heightPad;
                            if (endDominant)
                            {
                                widthPad = half;
                                heightPad = half + beginExtent + endExtent + beginExcess + endExcess;
                            }
                            else
                            {
                                widthPad = half + endExtent;
                                heightPad = half + beginExtent + beginExcess + endExcess;
                            }
                            float rotatedWidth = curveBounds.Width;
                            float rotatedHeight = curveBounds.Height;
                            RotateExtent(GetAngle(), ref rotatedWidth, ref rotatedHeight, widthPad, heightPad);
                            // Only the vertical origin moves: by half the outline plus the begin
                            // extent, and also the end excess when the end dominates. X stays at
                            // the curve bounds' X.
                            float offsetY = 0f;
                            if (endDominant)
                            {
                                offsetY -= half + beginExtent + endExcess;
                            }
                            else
                            {
                                offsetY -= half + beginExtent;
                            }
                            renderBounds = new RectangleF(curveBounds.X, curveBounds.Y + offsetY, rotatedWidth, rotatedHeight);
                            cachedBounds = ExportHelper.CopyRectangleF(renderBounds);
                            break;
                        }
                    // BentConnector5 has three adjust values. A width below 1 is raised to 1 in
                    // the shape itself, and a height below 1 forces an end extent of 3 whatever
                    // the arrows are.
                    case ShapeKind2.BentConnector5:
                        {
                            float beginExtent = 0f;
                            float endExtent = 0f;
                            if (GetOutline().GetBeginArrowType() != ArrowheadStyle.None)
                            {
                                SizeF arrowSize = BrushTransforms.GetArrowSize(GetOutline().GetBeginArrowType(), GetOutline().GetBeginArrowWidth(), GetOutline().GetBeginArrowLength(), GetOutline());
                                beginExtent += weight * (arrowSize.Width - 1f) / 2f;
                            }
                            if (GetOutline().GetEndArrowType() != ArrowheadStyle.None)
                            {
                                SizeF arrowSize = BrushTransforms.GetArrowSize(GetOutline().GetEndArrowType(), GetOutline().GetEndArrowWidth(), GetOutline().GetEndArrowLength(), GetOutline());
                                endExtent += weight * (arrowSize.Width - 1f) / 2f;
                            }
                            if (GetWidth() < 1f)
                            {
                                SetWidth(1f);
                            }
                            if (GetHeight() < 1f)
                            {
                                endExtent = 3f;
                            }
                            RectangleF splineBounds = BrushTransforms.GetSplineBounds(this);
                            // Built-in adjust values used when the shape has none; otherwise the
                            // three values are read from indexes 0, 1 and 2.
                            long firstAdjust = -25532L;
                            long secondAdjust = -670584L;
                            long thirdAdjust = 75000L;
                            float full = 100000f;
                            if (GetAdjustments() != null)
                            {
                                firstAdjust = Convert.ToInt64(GetAdjustments().values[0]);
                                secondAdjust = Convert.ToInt64(GetAdjustments().values[1]);
                                thirdAdjust = Convert.ToInt64(GetAdjustments().values[2]);
                            }
                            // The first adjust as a distance along the width: adjust 20000 on a
                            // width of 50 gives 20000 * 50 / 100000 = 10.
                            float firstOffset = firstAdjust * width / full;
                            float widthPad = 0f;
                            float heightPad = 0f;
                            float offsetX = 0f;
                            float offsetY = 0f;
                            // A negative second adjust pads both directions by half the outline.
                            // If the first offset is shorter than the begin extent, the remainder
                            // becomes an overshoot that pads the height and lifts the top; extent
                            // 4 with offset 1 gives 3. A first adjust of 0 instead pads the width
                            // and shifts left by the begin extent.
                            if (secondAdjust < 0L)
                            {
                                widthPad += half;
                                heightPad += half;
                                float overshoot = 0f;
                                if (Math.Abs(firstOffset) < beginExtent)
                                {
                                    overshoot = beginExtent - Math.Abs(firstOffset);
                                }
                                if (firstAdjust == 0L)
                                {
                                    widthPad += beginExtent;
                                    offsetX -= half + beginExtent;
                                    offsetY -= half;
                                }
                                else if (firstAdjust < 0L)
                                {
                                    heightPad += overshoot;
                                    offsetX -= half;
                                    offsetY -= half + overshoot;
                                }
                                else
                                {
                                    heightPad += overshoot;
                                    offsetY -= half + overshoot;
                                }
                                // A third adjust of exactly 100000 puts the end allowance into the
                                // width; any other value puts it into the height.
                                if (thirdAdjust == full)
                                {
                                    widthPad += half + endExtent;
                                }
                                else
                                {
                                    heightPad += half + endExtent;
                                }
                            }
                            else
                            {
                                // With a non-negative second adjust, the begin allowance goes left
                                // for a zero first adjust and up otherwise. A negative first
                                // adjust also shifts left by half the outline.
                                if (firstAdjust == 0L)
                                {
                                    widthPad += half + beginExtent;
                                    offsetX -= half + beginExtent;
                                }
                                else if (firstAdjust < 0L)
                                {
                                    widthPad += half;
                                    heightPad += half + beginExtent;
                                    offsetX -= half;
                                    offsetY -= half + beginExtent;
                                }
                                else
                                {
                                    heightPad += half + beginExtent;
                                    offsetY -= half + beginExtent;
                                }
                                // Here, when the height is below the end extent, the shortfall is
                                // the end extent's lead over a smaller begin extent. Otherwise it
                                // is half the outline plus the end extent minus the height: end
                                // extent 3, no begin arrow, height 1 and a 2-point line give 1 + 3
                                // - 1 = 3.
                                if (secondAdjust > full)
                                {
                                    float shortfall = 0f;
                                    if (height < endExtent)
                                    {
                                        if (beginExtent > 0f && beginExtent < endExtent)
                                        {
                                            shortfall = endExtent - beginExtent;
                                        }
                                        else
                                        {
                                            shortfall = half + endExtent - height;
                                        }
                                    }
                                    if (thirdAdjust == full)
                                    {
                                        widthPad += half + endExtent;
                                        heightPad += half;
                                    }
                                    else if (thirdAdjust < full)
                                    {
                                        heightPad += half + shortfall;
                                        offsetY -= shortfall;
                                    }
                                    else
                                    {
                                        widthPad += half;
                                        heightPad += half + shortfall;
                                        offsetY -= shortfall;
                                    }
                                }
                                else if (secondAdjust == full)
                                {
                                    heightPad += half + endExtent;
                                }
                                else if (thirdAdjust == full)
                                {
                                    widthPad += half + endExtent;
                                }
                                else
                                {
                                    heightPad += half + endExtent;
                                }
                            }
                            // The padded spline size is rotated, and the origin is shifted by the
                            // accumulated offsets.
                            float rotatedWidth = splineBounds.Width;
                            float rotatedHeight = splineBounds.Height;
                            RotateExtent(GetAngle(), ref rotatedWidth, ref rotatedHeight, widthPad, heightPad);
                            renderBounds = new RectangleF(splineBounds.X + offsetX, splineBounds.Y + offsetY, rotatedWidth, rotatedHeight);
                            break;
                        }
                    // Arcs with a visible outline grow on every side by half the outline width
                    // passed through ExportHelper.CeilingToInt.
                    case ShapeKind2.Arc:
                        if (!GetOutline().IsHidden())
                        {
                            renderBounds.Inflate(ExportHelper.CeilingToInt(weight / 2f), ExportHelper.CeilingToInt(weight / 2f));
                        }
                        break;
                    // WedgeRectCallout uses the text bounding box computed with false, then adds
                    // half the outline on every side.
                    case ShapeKind2.WedgeRectCallout:
                        {
                            RectangleF textBounds = BrushTransforms.ComputeTextBoundingBox(this, false);
                            textBounds.Inflate(half, half);
                            renderBounds = textBounds;
                            break;
                        }
                    // These callouts and those below take their bounds entirely from a helper. Of
                    // them, only the 90 variants get further padding here, half the outline on
                    // every side.
                    case ShapeKind2.WedgeRoundRectCallout:
                    case ShapeKind2.WedgeEllipseCallout:
                        renderBounds = BrushTransforms.ComputeRotatedBounds(this, false);
                        break;
                    // The first element of the returned list is used as the rectangle; the cast
                    // requires it to be a RectangleF.
                    case ShapeKind2.Callout90:
                    case ShapeKind2.BorderCallout90:
                        {
                            ArrayList reflection = BrushTransforms.GetReflectionBounds(this);
                            renderBounds = (RectangleF)reflection[0];
                            renderBounds.Inflate(half, half);
                            break;
                        }
                    case ShapeKind2.Callout1:
                    case ShapeKind2.BorderCallout1:
                        {
                            ArrayList polyline = BrushTransforms.GetPolylineBounds(this);
                            renderBounds = (RectangleF)polyline[0];
                            break;
                        }
                    case ShapeKind2.Callout2:
                    case ShapeKind2.BorderCallout2:
                        renderBounds = BrushTransforms.GetBevelBounds(this);
                        break;
                    case ShapeKind2.AccentCallout90:
                    case ShapeKind2.AccentBorderCallout90:
                        renderBounds = BrushTransforms.GetOuterGlowBounds(this);
                        break;
                    case ShapeKind2.AccentCallout1:
                    case ShapeKind2.AccentBorderCallout1:
                        renderBounds = BrushTransforms.GetInnerShadowBounds(this);
                        break;
                    case ShapeKind2.AccentCallout2:
                    case ShapeKind2.AccentBorderCallout2:
                        renderBounds = BrushTransforms.GetEmbossBounds(this);
                        break;
                    case ShapeKind2.CloudCallout:
                        renderBounds = BrushTransforms.GetShadowOffsetBounds(this);
                        break;
                    // The four single-direction arrows use the outline-bounds helper with no extra
                    // padding.
                    case ShapeKind2.Arrow:
                    case ShapeKind2.LeftArrow:
                    case ShapeKind2.DownArrow:
                    case ShapeKind2.UpArrow:
                        renderBounds = BrushTransforms.GetOutlineBounds(this);
                        break;
                    // A free-form shape with a zero side gets 1 point added there, both here and
                    // in its own size, so a later computation does not see zero again. After
                    // half-outline padding, thin outlines move the top back: weight 1 pads by 0.5
                    // and then Y increases by 0.5. The top ends where it started and the bottom 1
                    // lower.
                    case ShapeKind2.NotPrimitive:
                        if (GetWidth() == 0f)
                        {
                            renderBounds.Width += 1f;
                            width++;
                        }
                        if (GetHeight() == 0f)
                        {
                            renderBounds.Height += 1f;
                            height++;
                        }
                        renderBounds.Inflate(half, half);
                        if (weight <= 1f)
                        {
                            renderBounds.Y += half;
                        }
                        break;
                    // These styles are padded for rotation only above 0 and not at 180, so 360 is
                    // still treated as rotated; half the outline is added in every case.
                    case ShapeKind2.Snip2SameRect:
                    case ShapeKind2.RoundRectangle:
                    case ShapeKind2.Frame:
                        if (GetAngle() > 0 && GetAngle() != 180)
                        {
                            renderBounds = CanvasPainter.InflateBoundsBy(GetBounds(), GetAngle());
                        }
                        renderBounds.Inflate(half, half);
                        break;
                    // The triangle is padded for any angle except 0 and 180, so 360 is padded too;
                    // half the outline is added in every case.
                    case ShapeKind2.IsoscelesTriangle:
                        if (GetAngle() != 0 && GetAngle() != 180)
                        {
                            renderBounds = CanvasPainter.InflateBoundsBy(GetBounds(), GetAngle());
                        }
                        renderBounds.Inflate(half, half);
                        break;
                    // Circular arrows are always padded for rotation, like ovals.
                    case ShapeKind2.CircularArrow:
                        renderBounds = CanvasPainter.InflateBoundsBy(renderBounds, GetAngle());
                        renderBounds.Inflate(half, half);
                        break;
                    // Every other AutoShape style: an open shape element's path bounds replace the
                    // plain bounds, and a visible outline adds half its width.
                    default:
                        if (shadowEffects != null && !shadowEffects.IsClosed())
                        {
                            GraphicsPath path = shadowEffects.BuildPathInBounds(GetBounds(), true, false);
                            renderBounds = ImageTextHelper.GetPathBounds(path);
                        }
                        renderBounds = InflateByOutline(renderBounds);
                        break;
                }
                break;
        }

        // Applied after every branch, including those that returned helper rectangles, so a model
        // shadow always enlarges the final render bounds.
        renderBounds = ApplyShadowExtent(renderBounds);
        // This marks the render bounds as computed. The layout bounds keep their own flag.
        boundsValid = true;
    }

    /// <summary>
    /// Compute the bounds used for layout.
    /// </summary>
    private void ComputeLayoutBounds()
    {
        // Follows the render computation case by case, with the differences noted below. The
        // result is stored separately and guarded by its own flag.
        RectangleF bounds = GetBounds();
        layoutBounds = new RectangleF(bounds.X, bounds.Y, bounds.Width, bounds.Height);
        float weight = GetOutline().GetWidth();
        float half = weight / 2f;

        switch (GetKind())
        {
            case ShapeKind6.Oval:
                // Ovals closer to 90 or 270 degrees first swap width and height and take the
                // 90-degree extent, then are padded again for the full angle.
                if (IsQuarterTurned())
                {
                    layoutBounds = new RectangleF(layoutBounds.X, layoutBounds.Y, layoutBounds.Height, layoutBounds.Width);
                    layoutBounds = CanvasPainter.InflateBoundsBy(layoutBounds, 90f);
                }
                layoutBounds = CanvasPainter.InflateBoundsBy(layoutBounds, GetAngle());
                layoutBounds.Inflate(half, half);
                break;
            // Same text measurement and widening as the render computation.
            case ShapeKind6.CheckBox:
            case ShapeKind6.RadioButton:
                {
                    float border = 0f;
                    if (!GetOutline().IsHidden())
                    {
                        border = weight;
                        layoutBounds.Inflate(weight, weight);
                    }
                    if (string.IsNullOrEmpty(GetText()))
                    {
                        break;
                    }
                    float boxOffset = 5f;
                    float gap = 10f;
                    float maxWidth = GetWidth() + 1f;
                    SizeF sample = GetMeasurer().MeasureString(StringPool.Lookup(-187829861), GetFont());
                    if (maxWidth < sample.Width)
                    {
                        maxWidth = sample.Width;
                    }
                    float maxHeight = GetHeight() - 10f;
                    if (maxHeight <= sample.Height)
                    {
                        maxHeight = sample.Height;
                    }
                    SizeF textSize = GetMeasurer().MeasureString(GetText(), GetFont(), new SizeF(maxWidth, maxHeight));
                    if (textSize.Width + boxOffset + gap + 1f > GetWidth() + border)
                    {
                        layoutBounds.Width += textSize.Width + boxOffset + gap + 1f - (GetWidth() + border);
                    }
                    break;
                }
            case ShapeKind6.Line:
                layoutBounds = BrushTransforms.GetShapeBounds(this);
                break;
            case ShapeKind6.GroupBox:
                if (!string.IsNullOrEmpty(GetText()))
                {
                    float captionPadding = 8f;
                    SizeF captionSize = GetMeasurer().MeasureString(GetText(), GetFont());
                    if (captionSize.Width + captionPadding > GetWidth())
                    {
                        layoutBounds.Width += captionSize.Width + captionPadding - GetWidth();
                    }
                    float fontHeight = GetFont().Height;
                    layoutBounds.Y -= fontHeight / 2f;
                    layoutBounds.Height += fontHeight / 2f;
                }
                layoutBounds.Inflate(0.5f, 0.5f);
                break;
            case ShapeKind6.Button:
            case ShapeKind6.ListBox:
            case ShapeKind6.ComboBox:
                layoutBounds.Inflate(0.5f, 0.5f);
                break;
            // Picture and PictureField share this branch, so PictureField is padded for rotation
            // in layout though not in render.
            case ShapeKind6.Picture:
            case ShapeKind6.PictureField:
                if (GetAngle() != 0 && GetAngle() != 180 && !IsCancelled())
                {
                    layoutBounds = CanvasPainter.InflateBoundsBy(GetBounds(), GetAngle());
                }
                if (!GetOutline().IsHidden())
                {
                    layoutBounds.Inflate(weight, weight);
                }
                break;
            // As in render, the right and bottom edges grow by the outline width; the rectangle is
            // rebuilt here from the plain bounds.
            case ShapeKind6.Group:
                {
                    RectangleF current = GetBounds();
                    layoutBounds = new RectangleF(current.X, current.Y, current.Width + weight, current.Height + weight);
                    break;
                }
            case ShapeKind6.Callout:
                layoutBounds = BrushTransforms.GetLabelBounds(this, true);
                break;
            // Text gets no outline padding in layout. Near-quarter turns swap the measured sides
            // and subtract 90 from the angle, so a measured 100 by 20 block at 100 degrees becomes
            // 20 by 100 padded for 10 degrees.
            case ShapeKind6.TextBox:
            case ShapeKind6.TextShape:
                {
                    int textAngle = GetAngle();
                    layoutBounds.Size = ExportHelper.MeasureTextBlock(this);
                    if (IsQuarterTurned())
                    {
                        layoutBounds = new RectangleF(layoutBounds.Location, new SizeF(layoutBounds.Height, layoutBounds.Width));
                        textAngle -= 90;
                    }
                    layoutBounds = CanvasPainter.InflateBoundsBy(layoutBounds, textAngle);
                    break;
                }
            case ShapeKind6.AutoShape:
                switch (GetStyle())
                {
                    case ShapeKind2.LeftBrace:
                        if (GetAngle() != 0 && GetAngle() != 180)
                        {
                            layoutBounds = CanvasPainter.InflateBoundsBy(GetBounds(), GetAngle());
                        }
                        break;
                    // Line and straight connector share one branch here, so the straight connector
                    // swaps at 90 or 270 whatever its outline width.
                    case ShapeKind2.Line:
                    case ShapeKind2.StraightConnector:
                        layoutBounds = BrushTransforms.GetShapeBounds(this);
                        if (swapAxes && (GetAngle() == 90 || GetAngle() == 270))
                        {
                            float swappedWidth = layoutBounds.Height;
                            float swappedHeight = layoutBounds.Width;
                            layoutBounds.Width = swappedWidth;
                            layoutBounds.Height = swappedHeight;
                        }
                        break;
                    case ShapeKind2.CurvedConnector2:
                    case ShapeKind2.CurvedConnector3:
                    case ShapeKind2.CurvedConnector4:
                    case ShapeKind2.CurvedConnector5:
                        // Curved connectors take a helper's rotated extent of the plain bounds.
                        // None of the size changes made in the render computation happen here.
                        layoutBounds = BrushTransforms.ComputeRotatedExtent(angle, layoutBounds);
                        break;
                    // BentConnector5, BentConnector4 and BentConnector3 are worked out in their
                    // own methods below; BentConnector2 is computed inline.
                    case ShapeKind2.BentConnector5:
                        ComputeBentConnector5Layout(half, weight);
                        break;
                    // The padding matches the render computation. The offsets differ and depend on
                    // the flip flags and on exact angles of 0, 90, 180 or 270.
                    case ShapeKind2.BentConnector2:
                        {
                            RectangleF curveBounds = BrushTransforms.GetCurveBounds(this);
                            float beginExtent = 0f;
                            float endExtent = 0f;
                            if (GetOutline().GetBeginArrowType() != ArrowheadStyle.None)
                            {
                                SizeF arrowSize = BrushTransforms.GetArrowSize(GetOutline().GetBeginArrowType(), GetOutline().GetBeginArrowWidth(), GetOutline().GetBeginArrowLength(), GetOutline());
                                beginExtent += weight * (arrowSize.Width - 1f) / 2f;
                            }
                            if (GetOutline().GetEndArrowType() != ArrowheadStyle.None)
                            {
                                SizeF arrowSize = BrushTransforms.GetArrowSize(GetOutline().GetEndArrowType(), GetOutline().GetEndArrowWidth(), GetOutline().GetEndArrowLength(), GetOutline());
                                endExtent += weight * (arrowSize.Width - 1f) / 2f;
                            }
                            bool endDominant = false;
                            float beginExcess = 0f;
                            float endExcess = 0f;
                            if (0f < beginExtent && 0f < endExtent)
                            {
                                if (beginExtent > curveBounds.Height && beginExtent > endExtent)
                                {
                                    beginExcess = beginExtent - endExtent;
                                }
                                else if (endExtent > curveBounds.Height && beginExtent < endExtent)
                                {
                                    endExcess = endExtent - beginExtent;
                                    endDominant = true;
                                }
                            }
                            else if (0f < beginExtent && beginExtent > curveBounds.Height)
                            {
                                beginExcess = beginExtent + half;
                            }
                            else if (0f < endExtent && endExtent > curveBounds.Height)
                            {
                                endExcess = endExtent + half;
                                endDominant = true;
                            }
                            float widthPad;
                            float heightPad;
                            if (endDominant)
                            {
                                widthPad = half;
                                heightPad = half + beginExtent + endExtent + beginExcess + endExcess;
                            }
                            else
                            {
                                widthPad = half + endExtent;
                                heightPad = half + beginExtent + beginExcess + endExcess;
                            }
                            float rotatedWidth = curveBounds.Width;
                            float rotatedHeight = curveBounds.Height;
                            RotateExtent(GetAngle(), ref rotatedWidth, ref rotatedHeight, widthPad, heightPad);

                            // Offsets are chosen first by the flips and then by the angle. Angles
                            // that are not exact right angles, and combinations not listed, leave
                            // the origin at the curve bounds.
                            float offsetX = 0f;
                            float offsetY = 0f;
                            if (GetIsFlippedV() && GetIsFlippedH())
                            {
                                if (GetAngle() == 0)
                                {
                                    offsetX -= half + endExtent;
                                }
                                else if (90 == GetAngle())
                                {
                                    offsetX -= half + beginExtent;
                                    offsetY -= half + endExtent;
                                }
                                else if (180 == GetAngle())
                                {
                                    offsetY -= half + beginExtent;
                                }
                            }
                            else if (GetIsFlippedV())
                            {
                                if (GetAngle() == 0)
                                {
                                    offsetX -= half + endExtent;
                                    offsetY -= half + beginExtent;
                                }
                                else if (90 == GetAngle())
                                {
                                    offsetY -= half + endExtent;
                                }
                                else if (270 == GetAngle())
                                {
                                    offsetX -= half + beginExtent;
                                }
                            }
                            else if (GetIsFlippedH())
                            {
                                if (90 == GetAngle())
                                {
                                    offsetX -= half + beginExtent;
                                }
                                else if (180 == GetAngle())
                                {
                                    offsetX -= half + endExtent;
                                    offsetY -= half + beginExtent;
                                }
                                else if (270 == GetAngle())
                                {
                                    offsetY -= half + endExtent;
                                }
                            }
                            else if (endDominant)
                            {
                                if (GetAngle() == 0)
                                {
                                    offsetY -= half + beginExtent + endExcess;
                                }
                                else if (90 == GetAngle())
                                {
                                    offsetX -= endExtent + beginExcess;
                                }
                                else if (180 == GetAngle())
                                {
                                    offsetX -= half;
                                    offsetY -= endExtent + beginExcess;
                                }
                                else if (270 == GetAngle())
                                {
                                    offsetX -= half + beginExtent + endExcess;
                                    offsetY -= half;
                                }
                            }
                            else if (GetAngle() == 0)
                            {
                                offsetY -= half + beginExtent;
                            }
                            else if (90 == GetAngle())
                            {
                                offsetX -= beginExcess;
                            }
                            else if (180 == GetAngle())
                            {
                                offsetX -= half + endExtent;
                                offsetY -= beginExcess;
                            }
                            else if (270 == GetAngle())
                            {
                                offsetX -= half + beginExtent;
                                offsetY -= half + endExtent;
                            }
                            layoutBounds = new RectangleF(curveBounds.X + offsetX, curveBounds.Y + offsetY, rotatedWidth, rotatedHeight);
                            break;
                        }
                    case ShapeKind2.BentConnector4:
                        ComputeBentConnector4Layout(weight);
                        break;
                    case ShapeKind2.BentConnector3:
                        ComputeBentConnector3Layout(half, weight);
                        break;
                    case ShapeKind2.WedgeRectCallout:
                        {
                            RectangleF textBounds = BrushTransforms.ComputeTextBoundingBox(this, true);
                            textBounds.Inflate(half, half);
                            layoutBounds = textBounds;
                            break;
                        }
                    case ShapeKind2.WedgeRoundRectCallout:
                    case ShapeKind2.WedgeEllipseCallout:
                        layoutBounds = BrushTransforms.ComputeRotatedBounds(this, true);
                        break;
                    case ShapeKind2.Callout90:
                    case ShapeKind2.BorderCallout90:
                        {
                            ArrayList reflection = BrushTransforms.GetReflectionBounds(this);
                            layoutBounds = (RectangleF)reflection[0];
                            layoutBounds.Inflate(half, half);
                            break;
                        }
                    case ShapeKind2.Callout1:
                    case ShapeKind2.BorderCallout1:
                        {
                            ArrayList polyline = BrushTransforms.GetPolylineBounds(this);
                            layoutBounds = (RectangleF)polyline[0];
                            // Unlike render, polyline callouts also get half-outline padding in
                            // layout.
                            layoutBounds.Inflate(half, half);
                            break;
                        }
                    // Layout uses the offset variants of the bevel and emboss helpers, and the
                    // point-derived helper for AccentCallout1, where render uses other helpers.
                    case ShapeKind2.Callout2:
                    case ShapeKind2.BorderCallout2:
                        layoutBounds = BrushTransforms.GetBevelOffsetBounds(this);
                        break;
                    case ShapeKind2.AccentCallout90:
                    case ShapeKind2.AccentBorderCallout90:
                        {
                            layoutBounds = BrushTransforms.GetOuterGlowBounds(this);
                            // Any width the helper adds is moved to the left side: plain width 100
                            // and helper width 130 shift X left by 30.
                            float widthGrowth = layoutBounds.Width - GetBounds().Width;
                            layoutBounds.X -= widthGrowth;
                            break;
                        }
                    case ShapeKind2.AccentCallout1:
                    case ShapeKind2.AccentBorderCallout1:
                        layoutBounds = BrushTransforms.GetPointDerivedBounds(this);
                        break;
                    case ShapeKind2.AccentCallout2:
                    case ShapeKind2.AccentBorderCallout2:
                        layoutBounds = BrushTransforms.GetEmbossOffsetBounds(this);
                        break;
                    case ShapeKind2.CloudCallout:
                        layoutBounds = BrushTransforms.GetShadowOffsetBounds(this);
                        break;
                    // If the render computation already ran, a zero width or height was raised
                    // there and does not trigger again. Padding is applied only for outlines over
                    // 1 point or when a side is exactly 1.
                    case ShapeKind2.NotPrimitive:
                        if (GetWidth() == 0f)
                        {
                            layoutBounds.Width += 1f;
                            width++;
                        }
                        if (GetHeight() == 0f)
                        {
                            layoutBounds.Height += 1f;
                            height++;
                        }
                        if (weight > 1f || layoutBounds.Width == 1f || layoutBounds.Height == 1f)
                        {
                            layoutBounds.Inflate(half, half);
                        }
                        break;
                    case ShapeKind2.Arrow:
                    case ShapeKind2.LeftArrow:
                    case ShapeKind2.DownArrow:
                    case ShapeKind2.UpArrow:
                        layoutBounds = BrushTransforms.GetOutlineBounds(this);
                        break;
                    // Frame is not in this branch for layout and goes to the default branch
                    // instead.
                    case ShapeKind2.Snip2SameRect:
                    case ShapeKind2.RoundRectangle:
                        if (GetAngle() > 0 && GetAngle() != 180)
                        {
                            layoutBounds = CanvasPainter.InflateBoundsBy(GetBounds(), GetAngle());
                        }
                        layoutBounds.Inflate(half, half);
                        break;
                    // Only a triangle near 90 or 270 without swapAxes is reworked: its sides swap,
                    // it is padded for the angle minus 90, and it grows by half the outline. Any
                    // other triangle keeps the plain bounds without outline padding.
                    case ShapeKind2.IsoscelesTriangle:
                        if (!swapAxes && IsQuarterTurned())
                        {
                            layoutBounds.Width = GetBounds().Height;
                            layoutBounds.Height = GetBounds().Width;
                            layoutBounds = CanvasPainter.InflateBoundsBy(layoutBounds, GetAngle() - 90);
                            layoutBounds.Inflate(half, half);
                        }
                        break;
                    case ShapeKind2.CircularArrow:
                        {
                            int arrowAngle = GetAngle();
                            // Circular arrows near a quarter turn swap sides and subtract 90
                            // degrees, as text does.
                            if (IsQuarterTurned())
                            {
                                layoutBounds = new RectangleF(layoutBounds.Location, new SizeF(layoutBounds.Height, layoutBounds.Width));
                                arrowAngle -= 90;
                            }
                            layoutBounds = CanvasPainter.InflateBoundsBy(layoutBounds, arrowAngle);
                            layoutBounds.Inflate(half, half);
                            break;
                        }
                    default:
                        if (shadowEffects != null && !shadowEffects.IsClosed())
                        {
                            // Uses the copy taken at the start, which holds the same values as
                            // GetBounds.
                            GraphicsPath path = shadowEffects.BuildPathInBounds(bounds, true, false);
                            layoutBounds = ImageTextHelper.GetPathBounds(path);
                        }
                        layoutBounds = InflateByOutline(layoutBounds);
                        break;
                }
                break;
        }

        // Shadow padding is applied to the layout bounds exactly as to the render bounds.
        layoutBounds = ApplyShadowExtent(layoutBounds);
        // This marks the layout bounds as computed. The render bounds keep their own flag.
        layoutBoundsValid = true;
    }

    /// <summary>
    /// Layout bounds of an elbow connector with three adjust values.
    /// </summary>
    private void ComputeBentConnector5Layout(float half, float weight)
    {
        // The arrow extents, size clamps and adjust defaults match the render computation. Here
        // they only feed the origin offsets, because the final size is rotated with no padding.
        float beginExtent = 0f;
        float endExtent = 0f;
        if (GetOutline().GetBeginArrowType() != ArrowheadStyle.None)
        {
            SizeF arrowSize = BrushTransforms.GetArrowSize(GetOutline().GetBeginArrowType(), GetOutline().GetBeginArrowWidth(), GetOutline().GetBeginArrowLength(), GetOutline());
            beginExtent += weight * (arrowSize.Width - 1f) / 2f;
        }
        if (GetOutline().GetEndArrowType() != ArrowheadStyle.None)
        {
            SizeF arrowSize = BrushTransforms.GetArrowSize(GetOutline().GetEndArrowType(), GetOutline().GetEndArrowWidth(), GetOutline().GetEndArrowLength(), GetOutline());
            endExtent += weight * (arrowSize.Width - 1f) / 2f;
        }
        if (GetWidth() < 1f)
        {
            SetWidth(1f);
        }
        if (GetHeight() < 1f)
        {
            endExtent = 3f;
        }
        RectangleF splineBounds = BrushTransforms.GetSplineBounds(this);
        long firstAdjust = -25532L;
        long secondAdjust = -670584L;
        long thirdAdjust = 75000L;
        float full = 100000f;
        if (GetAdjustments() != null)
        {
            firstAdjust = Convert.ToInt64(GetAdjustments().values[0]);
            secondAdjust = Convert.ToInt64(GetAdjustments().values[1]);
            thirdAdjust = Convert.ToInt64(GetAdjustments().values[2]);
        }
        // The three adjust values as distances: the first and third along the width, the second
        // along the height. Width 200 with a third adjust of 120000 gives 240, an overhang of 40
        // past the width.
        float first = firstAdjust * width / full;
        float second = secondAdjust * height / full;
        float third = thirdAdjust * width / full;
        float x = 0f;
        float y = 0f;
        // When the height is below the end extent, the shortfall is the end extent's lead over a
        // smaller begin extent, or else the end extent minus the height. Unlike the render
        // computation, no half-outline is added.
        float shortfall = 0f;
        if (height < endExtent)
        {
            if (beginExtent > 0f && beginExtent < endExtent)
            {
                shortfall = endExtent - beginExtent;
            }
            else
            {
                shortfall = endExtent - height;
            }
        }
        float overhang = third - width;
        // Four quadrant flags come from the sign of the first adjust and from the third adjust
        // relative to 100000. A first adjust of 0, or a third of exactly 100000, sets none of
        // them, and the origin then stays at the spline bounds.
        bool both = flippedV && GetIsFlippedH();
        bool negLow = firstAdjust < 0L && thirdAdjust < full;
        bool negHigh = firstAdjust < 0L && thirdAdjust > full;
        bool posLow = firstAdjust > 0L && thirdAdjust < full;
        bool posHigh = firstAdjust > 0L && thirdAdjust > full;

        // The offset table is chosen first by the sign of the second adjust, then by an angle of
        // exactly 90, 180 or 270, with any other angle, 0 included, using the last group. Next
        // comes the quadrant flag, then both flips, vertical only, horizontal only or neither.
        if (secondAdjust < 0L)
        {
            if (angle == 90)
            {
                if (negLow)
                {
                    if (both) { x += second + weight + shortfall; y -= second; }
                    else if (flippedV) { x += half + shortfall; y -= second; }
                    else if (GetIsFlippedH()) { x += second + weight + shortfall; y -= second - first; }
                    else { x += half + shortfall; y -= second - first; }
                }
                else if (negHigh)
                {
                    if (both) { x += second - first - half; y -= second - first + half; }
                    else if (flippedV) { x -= first + shortfall + half; y -= weight + shortfall; }
                    else if (GetIsFlippedH()) { x += second - first - half; y -= second - first; }
                    else { x -= first + shortfall + half; y -= second - first; }
                }
                else if (posLow)
                {
                    if (both) { x += second - half; y -= first + overhang + half; }
                    else if (flippedV) { x -= shortfall + half; y -= first + overhang + half; }
                    else if (GetIsFlippedH()) { x += second - half; y -= first + overhang + half; }
                    else { x -= shortfall + half; y -= first + overhang + half; }
                }
                else if (posHigh)
                {
                    if (both) { x += second - half; y += shortfall + half; }
                    else if (flippedV) { x -= shortfall + half; y += shortfall + half; }
                    else if (GetIsFlippedH()) { x += second - half; y += overhang - first + shortfall + half; }
                    else { x -= shortfall + half; y += overhang - first + shortfall + half; }
                }
            }
            else if (angle == 180)
            {
                if (negLow)
                {
                    if (both) { y -= half; }
                    else if (flippedV) { y -= second + shortfall + half; }
                    else if (GetIsFlippedH()) { x -= first; y -= half; }
                    else { x -= first; y -= second + shortfall + half; }
                }
                else if (negHigh)
                {
                    if (both) { y -= half; }
                    else if (flippedV) { y -= second + shortfall + half; }
                    else if (GetIsFlippedH()) { x -= first + overhang; y -= half; }
                    else { x -= first + overhang; y -= second + shortfall + half; }
                }
                else if (posLow)
                {
                    if (both) { y -= half; }
                    else if (flippedV) { y -= second + weight; }
                    else if (GetIsFlippedH()) { y -= half; }
                    else { y -= second + weight; }
                }
                else if (posHigh)
                {
                    if (both) { y -= shortfall + half; }
                    else if (flippedV) { y -= second + shortfall + half; }
                    else if (GetIsFlippedH()) { x -= overhang; y -= shortfall + half; }
                    else { x -= overhang + shortfall + half; y -= second + shortfall + half; }
                }
            }
            else if (angle == 270)
            {
                if (negLow)
                {
                    if (both) { x += half + shortfall; y -= second - first; }
                    else if (flippedV) { x += second + shortfall + weight; y -= second - first; }
                    else if (GetIsFlippedH()) { x += half + shortfall; y -= second; }
                    else { x += second + shortfall + weight; y -= second; }
                }
                else if (negHigh)
                {
                    if (both) { x -= first + shortfall + half; y += first + overhang - shortfall - weight; }
                    else if (flippedV) { x += second - first - half; y += first + overhang - shortfall - weight; }
                    else if (GetIsFlippedH()) { x -= first + shortfall + half; y -= second + overhang + half; }
                    else { x += second - first - half; y -= second + overhang + half; }
                }
                else if (posLow)
                {
                    if (both) { x -= shortfall + half; y -= overhang + first + half; }
                    else if (flippedV) { x -= shortfall - second; y -= overhang + first + half; }
                    else if (GetIsFlippedH()) { x -= shortfall + half; y -= overhang + first; }
                    else { x += second - half; y -= overhang + first; }
                }
                else if (posHigh)
                {
                    if (both) { x -= shortfall + half; y -= first - overhang - half; }
                    else if (flippedV) { x += second - half; y -= first - overhang - half; }
                    else if (GetIsFlippedH()) { x -= shortfall + half; }
                    else { x += second - half; y -= first; }
                }
            }
            else if (negLow)
            {
                if (both) { x -= first; y -= second + shortfall + half; }
                else if (flippedV) { x -= first; y -= half; }
                else if (GetIsFlippedH()) { y -= second + shortfall + half; }
                else { y -= half; }
            }
            else if (negHigh)
            {
                if (both) { x -= overhang + first; y -= second + shortfall; }
                else if (flippedV) { x -= overhang + first; y -= half; }
                else if (GetIsFlippedH()) { y -= second + shortfall; }
                else { y -= half; }
            }
            else if (posLow)
            {
                if (both) { y -= second + shortfall + half; }
                else if (flippedV) { y -= half; }
                else if (GetIsFlippedH()) { y -= second + shortfall + half; }
                else { y -= half; }
            }
            else if (posHigh)
            {
                if (both) { y -= second + weight; x -= overhang; }
                else if (flippedV) { x -= overhang; y -= half; }
                else if (GetIsFlippedH()) { y -= second + weight; }
                else { y -= half; }
            }
        }
        else if (angle == 90)
        {
            if (negLow)
            {
                if (both) { x += half; }
                else if (flippedV) { x -= second + first + half; }
                else if (GetIsFlippedH()) { x += weight; y += first - half; }
                else { x -= first; x -= second + half; y += first - half; }
            }
            else if (negHigh)
            {
                if (both) { x -= first + shortfall + weight; y -= overhang; }
                else if (flippedV) { x -= second - shortfall - half; y -= overhang; }
                else if (GetIsFlippedH()) { x += half; }
                else { x -= first; x -= second; y += first; }
            }
            else if (posLow)
            {
                if (both) { x -= half + shortfall; }
                else if (flippedV) { x -= second + half; }
                else if (GetIsFlippedH()) { x -= half + shortfall; }
                else { x -= second + half; }
            }
            else if (posHigh)
            {
                if (both) { x -= half + shortfall; y -= overhang; }
                else if (flippedV) { x -= second + half; y -= overhang; }
                else if (GetIsFlippedH()) { x -= half + shortfall; }
                else { x -= second + half; }
            }
        }
        else if (angle == 180)
        {
            if (negLow)
            {
                if (both) { x -= half; y -= weight + shortfall; }
                else if (flippedV) { x -= half; y -= half + second; }
                else if (GetIsFlippedH()) { x -= first; y -= weight + shortfall; }
                else { x -= first; y -= second + half; }
            }
            else if (negHigh)
            {
                if (both) { y -= weight + shortfall; }
                else if (flippedV) { y -= half + second; }
                else if (GetIsFlippedH()) { x -= first + overhang; y -= weight + shortfall; }
                else { x -= first; x -= overhang; y -= half + second; }
            }
            else if (posLow)
            {
                if (both) { y -= half + shortfall; }
                else if (flippedV) { y -= second + half + shortfall; }
                else if (GetIsFlippedH()) { y -= half + shortfall; }
                else { y -= second + half + shortfall; }
            }
            else if (posHigh)
            {
                if (both) { y -= half + shortfall; }
                else if (flippedV) { y -= second + shortfall; }
                else if (GetIsFlippedH()) { x -= overhang; y -= half + shortfall; }
                else { x -= overhang; y -= second + shortfall; }
            }
        }
        else if (angle == 270)
        {
            if (negLow)
            {
                if (both) { x -= first + second + half; y += first - half; }
                else if (flippedV) { x += half; y += first - half; }
                else if (GetIsFlippedH()) { x -= second + first + half; y -= half; }
                else { x += half; }
            }
            else if (negHigh)
            {
                if (both) { x -= second - weight - shortfall; y -= first; }
                else if (flippedV) { x += half; y += first; }
                else if (GetIsFlippedH()) { x -= second - weight - shortfall; y -= overhang; }
                else { x -= half + first + shortfall; y -= overhang; }
            }
            else if (posLow)
            {
                if (both) { x -= second + half; }
                else if (flippedV) { x -= half + shortfall; }
                else if (GetIsFlippedH()) { x -= second + half; }
                else { x -= half + shortfall; }
            }
            else if (posHigh)
            {
                if (both) { x -= second + shortfall; }
                else if (flippedV) { x -= weight + shortfall; }
                else if (GetIsFlippedH()) { x -= second + shortfall; y -= overhang; }
                else { x -= weight + shortfall; y -= overhang; }
            }
        }
        else if (negLow)
        {
            if (both) { x -= first; y -= half + second; }
            else if (flippedV) { x -= first; y += first + half; }
            else if (GetIsFlippedH()) { x -= half; y -= half + second; }
            else { x -= half; y -= half + shortfall; }
        }
        else if (negHigh)
        {
            if (both) { y -= half + second; }
            else if (flippedV) { x -= first + overhang; y -= half + shortfall; }
            else if (GetIsFlippedH()) { y -= half + second; }
            else { y -= half + shortfall; }
        }
        else if (posLow)
        {
            if (both) { y -= second + shortfall + half; }
            else if (flippedV) { y -= half + shortfall; }
            else if (GetIsFlippedH()) { y -= second + shortfall + half; }
            else { y -= half + shortfall; }
        }
        else if (posHigh)
        {
            if (both) { x -= overhang; y -= second + half + shortfall; }
            else if (flippedV) { x -= overhang; y -= half + shortfall; }
            else if (GetIsFlippedH()) { y -= half + second; }
            else { y -= half + shortfall; }
        }

        // Only the rotated size of the spline bounds is used, with no padding; the origin is the
        // spline origin plus the accumulated offsets.
        float rotatedWidth = splineBounds.Width;
        float rotatedHeight = splineBounds.Height;
        RotateExtent(GetAngle(), ref rotatedWidth, ref rotatedHeight, 0f, 0f);
        layoutBounds = new RectangleF(splineBounds.X + x, splineBounds.Y + y, rotatedWidth, rotatedHeight);
    }

    /// <summary>
    /// Layout bounds of an elbow connector with two adjust values.
    /// </summary>
    private void ComputeBentConnector4Layout(float weight)
    {
        // The size is the margin bounds rotated with no padding; only the origin is adjusted
        // below.
        RectangleF marginBounds = BrushTransforms.GetBoundsWithMargin(this);
        float rotatedWidth = marginBounds.Width;
        float rotatedHeight = marginBounds.Height;
        RotateExtent(GetAngle(), ref rotatedWidth, ref rotatedHeight, 0f, 0f);
        float full = 100000f;
        float shiftX = 0f;
        float shiftY = 0f;
        if (GetAdjustments() != null)
        {
            long firstAdjust = Convert.ToInt64(GetAdjustments().values[0]);
            long secondAdjust = Convert.ToInt64(GetAdjustments().values[1]);
            // Both shifts start as adjust fractions of the size: width 100 with a first adjust of
            // -20000 gives -20. The branches that follow keep, swap, move or zero them according
            // to quarter turn, flips, angle and adjust signs.
            shiftX = GetWidth() * (firstAdjust / full);
            shiftY = GetHeight() * (secondAdjust / full);
            // Near-quarter turns, as decided by IsQuarterTurned, handle the flips and the angles
            // 270 and 90 separately; other angles go to the branches after this one.
            if (IsQuarterTurned())
            {
                if (GetIsFlippedV() && GetIsFlippedH())
                {
                    if (270 == GetAngle())
                    {
                        if (0L > firstAdjust)
                        {
                            shiftY = shiftX;
                            shiftX = 0f;
                        }
                        else
                        {
                            shiftX = 0f;
                            shiftY = 0f;
                        }
                    }
                    else if (0L < secondAdjust)
                    {
                        shiftX = 0f;
                        shiftY = 0f;
                    }
                    else
                    {
                        shiftX = shiftY;
                        shiftY = 0f;
                    }
                }
                else if (GetIsFlippedV())
                {
                    if (270 == GetAngle())
                    {
                        if (0L > firstAdjust && 0L > secondAdjust)
                        {
                            float swap = shiftX;
                            shiftX = shiftY;
                            shiftY = swap;
                        }
                        else if (0L > firstAdjust && 0L < secondAdjust)
                        {
                            shiftY = shiftX;
                            shiftX = 0f;
                        }
                        else if (0L < firstAdjust && 0L > secondAdjust)
                        {
                            shiftX = shiftY;
                            shiftY = 0f;
                        }
                        else if (0L < firstAdjust && 0L < secondAdjust)
                        {
                            shiftX = 0f;
                            shiftY = 0f;
                        }
                    }
                    else
                    {
                        shiftX = 0f;
                        shiftY = 0f;
                    }
                }
                else if (GetIsFlippedH())
                {
                    if (270 == GetAngle())
                    {
                        shiftX = 0f;
                        shiftY = 0f;
                    }
                    else if (0L > firstAdjust && 0L > secondAdjust)
                    {
                        float swap = shiftX;
                        shiftX = shiftY;
                        shiftY = swap;
                    }
                    else if (0L > firstAdjust && 0L < secondAdjust)
                    {
                        shiftY = shiftX;
                        shiftX = 0f;
                    }
                    else if (0L < firstAdjust && 0L > secondAdjust)
                    {
                        shiftX = shiftY;
                        shiftY = 0f;
                    }
                    else if (0L < firstAdjust && 0L < secondAdjust)
                    {
                        shiftX = 0f;
                        shiftY = 0f;
                    }
                }
                else if (270 == GetAngle())
                {
                    if (0L > secondAdjust)
                    {
                        shiftX = shiftY;
                        shiftY = 0f;
                    }
                    else
                    {
                        shiftX = 0f;
                        shiftY = 0f;
                    }
                }
                else if (90 == GetAngle())
                {
                    // At 90 degrees, a second adjust above 100000 sets the horizontal shift to the
                    // height field minus the vertical shift, and the vertical shift becomes 0.
                    if (1e-06 < secondAdjust - full)
                    {
                        shiftX = height - shiftY;
                        shiftY = 0f;
                    }
                    else
                    {
                        shiftX = 0f;
                        shiftY = 0f;
                    }
                }
                else if (0L > firstAdjust)
                {
                    shiftY = shiftX;
                    shiftX = 0f;
                }
                else
                {
                    shiftX = 0f;
                    shiftY = 0f;
                }
            }
            else if (GetIsFlippedV() && GetIsFlippedH())
            {
                if (180 == GetAngle())
                {
                    if (0L <= firstAdjust || 0L <= secondAdjust)
                    {
                        if (0L > firstAdjust && 0L < secondAdjust)
                        {
                            shiftY = 0f;
                        }
                        else
                        {
                            shiftX = 0f;
                            shiftY = 0f;
                        }
                    }
                }
                else if (GetAngle() == 0)
                {
                    if (0L > firstAdjust && full < secondAdjust)
                    {
                        shiftX = 0f;
                        shiftY = height - shiftY;
                    }
                    else
                    {
                        shiftX = 0f;
                        shiftY = 0f;
                    }
                }
                else
                {
                    shiftX = 0f;
                    shiftY = 0f;
                }
            }
            else if (GetIsFlippedV())
            {
                if (180 == GetAngle())
                {
                    if (0L > firstAdjust)
                    {
                        shiftY = 0f;
                    }
                    else
                    {
                        shiftX = 0f;
                        shiftY = 0f;
                    }
                }
                else if (0L > secondAdjust)
                {
                    shiftX = 0f;
                }
                else
                {
                    shiftX = 0f;
                    shiftY = 0f;
                }
            }
            else if (GetIsFlippedH())
            {
                if (180 == GetAngle())
                {
                    if (0L > secondAdjust)
                    {
                        shiftX = 0f;
                    }
                    else
                    {
                        shiftX = 0f;
                        shiftY = 0f;
                    }
                }
                // This test is not chained to the 180-degree test above. At 180 degrees the chain
                // starting here also runs, and its later branches set the final shifts.
                if (GetAngle() == 0)
                {
                    shiftX = 0f;
                    shiftY = GetBounds().Height - rotatedHeight;
                }
                else if (0L > firstAdjust)
                {
                    shiftY = 0f;
                }
                else
                {
                    shiftX = 0f;
                    shiftY = 0f;
                }
            }
            else if (180 == GetAngle())
            {
                shiftX = 0f;
                shiftY = 0f;
            }
            else if (0L <= firstAdjust || 0L <= secondAdjust)
            {
                // Reached only for unflipped, non-quarter shapes not at 180 when at least one
                // adjust is non-negative; when both are negative, the raw shifts are kept. Mixed
                // signs zero one shift, and two positive adjusts zero both.
                if (0L > firstAdjust && 0L < secondAdjust)
                {
                    shiftY = 0f;
                }
                else if (0L < firstAdjust && 0L > secondAdjust)
                {
                    shiftX = 0f;
                }
                else if (0L < firstAdjust && 0L < secondAdjust)
                {
                    shiftX = 0f;
                    shiftY = 0f;
                }
            }
        }
        // The origin is left and top plus the shifts, minus the full outline width. Without adjust
        // values both shifts are 0, so the origin is left minus weight and top minus weight.
        marginBounds = new RectangleF(GetLeft() + shiftX - weight, GetTop() + shiftY - weight, rotatedWidth, rotatedHeight);
        layoutBounds = marginBounds;
    }

    /// <summary>
    /// Layout bounds of an elbow connector with one adjust value.
    /// </summary>
    private void ComputeBentConnector3Layout(float half, float weight)
    {
        // The extents, the excess and the short-second-leg test match the render computation.
        float beginExtent = 0f;
        float endExtent = 0f;
        if (GetOutline().GetBeginArrowType() != ArrowheadStyle.None)
        {
            SizeF arrowSize = BrushTransforms.GetArrowSize(GetOutline().GetBeginArrowType(), GetOutline().GetBeginArrowWidth(), GetOutline().GetBeginArrowLength(), GetOutline());
            beginExtent += weight * (arrowSize.Width - 1f) / 2f;
        }
        if (GetOutline().GetEndArrowType() != ArrowheadStyle.None)
        {
            SizeF arrowSize = BrushTransforms.GetArrowSize(GetOutline().GetEndArrowType(), GetOutline().GetEndArrowWidth(), GetOutline().GetEndArrowLength(), GetOutline());
            endExtent += weight * (arrowSize.Width - 1f) / 2f;
        }
        float lineWidth = GetWidth();
        if (lineWidth == 0f)
        {
            lineWidth = (float)BrushTransforms.GetSweepFraction(model, true);
        }
        RectangleF arcBounds = BrushTransforms.GetArcBounds(this);
        float beginExcess = 0f;
        float endExcess = 0f;
        if (0f < beginExtent && 0f < endExtent)
        {
            if (beginExtent > arcBounds.Height && beginExtent > endExtent)
            {
                beginExcess = beginExtent - endExtent;
            }
            else if (endExtent > arcBounds.Height && beginExtent < endExtent)
            {
                endExcess = endExtent - beginExtent;
            }
        }
        else if (0f < beginExtent && beginExtent > arcBounds.Height)
        {
            beginExcess = beginExtent - arcBounds.Height;
        }
        else if (0f < endExtent && endExtent > arcBounds.Height)
        {
            endExcess = endExtent - arcBounds.Height;
        }
        long adjust = 50000L;
        if (GetAdjustments() != null)
        {
            adjust = Convert.ToInt64(GetAdjustments().values[0]);
        }
        long scale = 100000L;
        // The first and second legs split the line at the elbow: line width 100 with adjust -20000
        // gives -20 and 120. The leg used for absolute offsets is the first, or the second when
        // the adjust is above 100000.
        float firstLeg = lineWidth * adjust / scale;
        float secondLeg = lineWidth * (100000L - adjust) / scale;
        float legShift = firstLeg;
        if (100000L < adjust)
        {
            legShift = secondLeg;
        }
        bool shortSecondLeg = Math.Abs(secondLeg) < weight;

        float x = 0f;
        float y = 0f;
        float widthPad = 0f;
        float heightPad = 0f;
        if (adjust == 0L)
        {
            widthPad = beginExtent;
            heightPad = endExtent;
        }
        else if (100000L == adjust || shortSecondLeg)
        {
            widthPad = endExtent;
            heightPad = beginExtent;
        }
        else
        {
            heightPad = beginExtent + endExtent + beginExcess + endExcess;
        }
        // Here the extra point for thin outlines comes before the per-case half-outline and weight
        // padding; the totals match the render computation.
        if (2f > weight)
        {
            heightPad++;
        }

        // Offsets depend on the elbow case, the flips and an exact angle of 0, 90, 180 or 270.
        // Other angles leave the origin at left and top.
        int turn = GetAngle();
        bool both = GetIsFlippedV() && GetIsFlippedH();
        if (adjust == 0L)
        {
            widthPad += half;
            heightPad += half;
            if (both)
            {
                if (turn == 0) { y -= half + endExtent; }
                else if (180 == turn) { x -= half + beginExtent; }
                else if (270 == turn) { x -= half + endExtent; y -= half + beginExtent; }
            }
            else if (GetIsFlippedV())
            {
                if (90 == turn) { x -= half + endExtent; }
                else if (180 == turn) { x -= half + beginExtent; y -= half + endExtent; }
                else if (270 == turn) { y -= half + beginExtent; }
            }
            else if (GetIsFlippedH())
            {
                if (turn == 0) { x -= half + beginExtent; y -= half + endExtent; }
                else if (90 == turn) { y -= half + beginExtent; }
                else if (270 == turn) { x -= half + endExtent; }
            }
            else if (turn == 0) { x -= half + beginExtent; }
            else if (90 == turn) { x -= half + endExtent; y -= half + beginExtent; }
            else if (180 == turn) { y -= half + endExtent; }
        }
        else if (50000L == adjust)
        {
            heightPad += weight;
            if (GetIsFlippedH())
            {
                if (turn == 0) { y -= half + endExtent + beginExcess; }
                else if (90 == turn) { x -= half + beginExtent + endExcess; }
                else if (180 == turn) { y -= half + beginExtent + endExcess; }
                else if (270 == turn) { x -= half + endExtent + beginExcess; }
            }
            else if (turn == 0) { y -= half + beginExtent + endExcess; }
            else if (90 == turn) { x -= half + endExtent + beginExcess; }
            else if (180 == turn) { y -= half + endExtent + beginExcess; }
            else if (270 == turn) { x -= half + beginExtent + endExcess; }
        }
        else if (100000L == adjust || shortSecondLeg)
        {
            widthPad += half;
            heightPad += half;
            if (both)
            {
                if (turn == 0) { x -= half + endExtent; }
                else if (90 == turn) { x -= half + beginExtent; y -= half + endExtent; }
                else if (180 == turn) { y -= half + beginExtent; }
            }
            else if (GetIsFlippedV())
            {
                if (turn == 0) { x -= half + endExtent; y -= half + beginExtent; }
                else if (90 == turn) { y -= half + endExtent; }
                else if (270 == turn) { x -= half + beginExtent; }
            }
            else if (GetIsFlippedH())
            {
                if (90 == turn) { x -= half + beginExtent; }
                else if (180 == turn) { x -= half + endExtent; y -= half + beginExtent; }
                else if (270 == turn) { y -= half + endExtent; }
            }
            else if (turn == 0) { y -= half + beginExtent; }
            else if (180 == turn) { x -= half + endExtent; }
            else if (270 == turn) { x -= half + beginExtent; y -= half + endExtent; }
        }
        else if (0L > adjust)
        {
            // For elbows outside 0 to 100000, some branches set an offset outright to the chosen
            // leg minus half the outline instead of subtracting from it. With a first leg of -20
            // and a 2-point line, x becomes -21.
            heightPad += weight;
            widthPad += half;
            if (both)
            {
                if (turn == 0) { y -= half + endExtent; }
                else if (90 == turn) { x -= half + beginExtent; }
                else if (180 == turn) { x = legShift - half; y -= half + beginExtent; }
                else if (270 == turn) { x -= half + endExtent; y = legShift - half; }
            }
            else if (GetIsFlippedV())
            {
                if (turn == 0) { y -= half + beginExtent; }
                else if (90 == turn) { x -= half + endExtent; }
                else if (180 == turn) { x = legShift - half; y -= half + endExtent; }
                else if (270 == turn) { x -= half + beginExtent; y = legShift - half; }
            }
            else if (GetIsFlippedH())
            {
                if (turn == 0) { x = legShift - half; y -= half + endExtent; }
                else if (90 == turn) { x -= half + beginExtent; y = legShift - half; }
                else if (180 == turn) { y -= half + beginExtent; }
                else if (270 == turn) { x -= half + endExtent; }
            }
            else if (turn == 0) { x = legShift - half; y -= half + beginExtent; }
            else if (90 == turn) { x -= half + endExtent; y = legShift - half; }
            else if (180 == turn) { y -= half + endExtent; }
            else if (270 == turn) { x -= half + beginExtent; }
        }
        else if (100000L < adjust)
        {
            heightPad += weight;
            widthPad += half;
            if (both)
            {
                if (turn == 0) { x = legShift - half; y -= half + endExtent; }
                else if (90 == turn) { x -= half + beginExtent; y = legShift - half; }
                else if (180 == turn) { y -= half + beginExtent; }
                else if (270 == turn) { x -= half + endExtent; }
            }
            else if (GetIsFlippedV())
            {
                if (turn == 0) { x = legShift - half; y -= half + beginExtent; }
                else if (90 == turn) { x -= half + endExtent; y = legShift - half; }
                else if (180 == turn) { y -= half + endExtent; }
                else if (270 == turn) { x -= half + beginExtent; }
            }
            else if (GetIsFlippedH())
            {
                if (turn == 0) { y -= half + endExtent; }
                else if (90 == turn) { x -= half + beginExtent; }
                else if (180 == turn) { x = legShift - half; y -= half + beginExtent; }
                else if (270 == turn) { x -= half + endExtent; y = legShift - half; }
            }
            else if (turn == 0) { y -= half + beginExtent; }
            else if (90 == turn) { x -= half + endExtent; }
            else if (180 == turn) { x = legShift - half; y -= half + endExtent; }
            else if (270 == turn) { x -= half + beginExtent; y = legShift - half; }
        }
        else if (0L < adjust && adjust < 100000L)
        {
            heightPad += weight;
            if (GetIsFlippedH())
            {
                if (turn == 0) { y -= half + endExtent; }
                else if (90 == turn) { x -= half + beginExtent; }
                else if (180 == turn) { y -= half + beginExtent; }
                else if (270 == turn) { x -= half + endExtent; }
            }
            else if (turn == 0) { y -= half + beginExtent; }
            else if (90 == turn) { x -= half + endExtent; }
            else if (180 == turn) { y -= half + endExtent; }
            else if (270 == turn) { x -= half + beginExtent; }
        }

        float rotatedWidth = arcBounds.Width;
        float rotatedHeight = arcBounds.Height;
        RotateExtent(GetAngle(), ref rotatedWidth, ref rotatedHeight, widthPad, heightPad);
        // Unlike render, the origin is left and top plus the offsets, not the arc bounds' origin.
        layoutBounds = new RectangleF(GetLeft() + x, GetTop() + y, rotatedWidth, rotatedHeight);
    }

    /// <summary>
    /// Enlarge the bounds by the shadow distance and blur of the model.
    /// </summary>
    private RectangleF ApplyShadowExtent(RectangleF bounds)
    {
        // Without a shadow on the model's effect format, the bounds come back unchanged.
        Geometry shadow = model.GetEffectFormat().GetShadow();
        if (shadow != null)
        {
            // The shadow distance is scaled by the square root of 2. Its direction is taken
            // relative to the model's rotation before it is split into horizontal and vertical
            // shifts.
            double distance = shadow.GetDistance() * Math.Sqrt(2d);
            double direction = shadow.GetDirection() - model.GetRotation();
            float shiftX = (float)(distance * Math.Cos(AngleMath2.ToRadians(direction)));
            float shiftY = (float)(distance * Math.Sin(AngleMath2.ToRadians(direction)));
            // Example: distance 3, direction 0, rotation 0 and blur radius 8 give shifts of about
            // 4.24 and 0 and a blur of 4. The width then grows by 4.24 + 8 and the height by 8.
            float blur = (float)shadow.GetBlurRadius() / 2f;
            // With swapAxes set, no shadow padding is applied at all.
            if (!swapAxes)
            {
                bounds.Width += Math.Abs(shiftX) + 2f * blur;
                bounds.Height += Math.Abs(shiftY) + 2f * blur;
                // A negative shift moves the origin toward the shadow, so the grown rectangle
                // covers both shape and shadow.
                if (shiftX < 0f)
                {
                    bounds.X += shiftX;
                }
                if (shiftY < 0f)
                {
                    bounds.Y += shiftY;
                }
                // If the blur reaches farther than twice the shift, the origin moves by the
                // difference. In the example, blur 4 against vertical shift 0 moves Y up 4, while
                // 4 - 8.48 is negative, so X stays.
                if (blur - 2f * Math.Abs(shiftX) > 0f)
                {
                    bounds.X -= blur - 2f * Math.Abs(shiftX);
                }
                if (blur - 2f * Math.Abs(shiftY) > 0f)
                {
                    bounds.Y -= blur - 2f * Math.Abs(shiftY);
                }
            }
        }
        return bounds;
    }

    /// <summary>
    /// Size of a padded extent after rotation by the given degrees.
    /// </summary>
    private void RotateExtent(int degrees, ref float extentWidth, ref float extentHeight, float widthPad, float heightPad)
    {
        // Returns, through the ref parameters, the bounding size of the padded rectangle after
        // rotation. The cosine of 90 minus an angle is its sine, so the width becomes |W cos| + |H
        // sin| and the height |W sin| + |H cos|, where W and H are the padded sides.
        double radians = AngleMath2.ToRadians(degrees);
        double complement = AngleMath2.ToRadians(90 - degrees);
        float widthSin = (float)((extentWidth + widthPad) * Math.Sin(radians));
        float widthCos = (float)((extentWidth + widthPad) * Math.Cos(radians));
        float heightCos = (float)((extentHeight + heightPad) * Math.Cos(complement));
        float heightSin = (float)((extentHeight + heightPad) * Math.Sin(complement));
        // At 0 degrees the padded sides come back unchanged, and at 90 they swap. A padded 10 by
        // 10 at 45 degrees gives about 14.14 by 14.14.
        extentWidth = Math.Abs(widthCos) + Math.Abs(heightCos);
        extentHeight = Math.Abs(widthSin) + Math.Abs(heightSin);
    }

    /// <summary>
    /// Calculate the bound with the width of the border.
    /// </summary>
    private RectangleF InflateByOutline(RectangleF bounds)
    {
        // A hidden outline adds nothing, so this padding appears and disappears with outline
        // visibility.
        if (GetOutline().IsHidden())
        {
            return bounds;
        }
        RectangleF inflated = new RectangleF(bounds.X, bounds.Y, bounds.Width, bounds.Height);
        // Half the outline width is added on each side, and so the full width to each dimension. A
        // 3-point outline turns 100 by 50 into 103 by 53, with the origin moved 1.5 up and left.
        inflated.Inflate(outline.GetWidth() / 2f, outline.GetWidth() / 2f);
        return inflated;
    }

    internal bool GetSelected()
    {
        return selected;
    }

    internal void SetSelected(bool value)
    {
        selected = value;
    }

    internal Workbook GetHost()
    {
        return host;
    }

    internal void SetHost(Workbook value)
    {
        host = value;
    }

    internal Worksheet3 GetPainter()
    {
        return painter;
    }

    internal void SetPainter(Worksheet3 value)
    {
        painter = value;
    }

    internal EntryList6 GetTerminal()
    {
        return terminal;
    }

    internal void SetTerminal(EntryList6 value)
    {
        terminal = value;
    }

    internal int GetColumnIndex()
    {
        return columnIndex;
    }

    internal void SetColumnIndex(int value)
    {
        columnIndex = value;
    }

    internal int GetRowIndex()
    {
        return rowIndex;
    }

    internal void SetRowIndex(int value)
    {
        rowIndex = value;
    }

    internal int GetDepth()
    {
        return depth;
    }

    internal void SetDepth(int value)
    {
        depth = value;
    }

    internal int GetOrder()
    {
        return order;
    }

    internal void SetOrder(int value)
    {
        order = value;
    }

    /// <summary>
    /// This and the next accessor read straight from the model, so it must be set.
    /// </summary>
    internal int GetModelCount()
    {
        return model.GetCount();
    }

    internal int GetModalraRex()
    {
        return model.GetLevel();
    }

    /// <summary>
    /// Spans come from LayoutMath, using the model together with the four given values.
    /// </summary>
    internal int ComputeRowSpan(int first, int second, int third, int fourth)
    {
        return LayoutMath.RowSpan(model, first, second, third, fourth);
    }

    internal int ComputeColumnSpan(int first, int second, int third, int fourth)
    {
        return LayoutMath.ColumnSpan(model, first, second, third, fourth);
    }

    internal float GetScaleX()
    {
        return scaleX;
    }

    internal void SetScaleX(float value)
    {
        scaleX = value;
    }

    internal float GetScaleY()
    {
        return scaleY;
    }

    internal void SetScaleY(float value)
    {
        scaleY = value;
    }

    internal Layout GetLayout()
    {
        return layout;
    }

    internal void SetLayout(Layout value)
    {
        layout = value;
    }

    /// <summary>
    /// Holds a value only after a render computation for a curved connector or for BentConnector2,
    /// 3 or 4; otherwise it is the zero rectangle.
    /// </summary>
    internal RectangleF GetCachedBounds()
    {
        return cachedBounds;
    }

    internal RectangleF GetHitBounds()
    {
        return hitBounds;
    }

    internal void SetHitBounds(RectangleF value)
    {
        hitBounds = value;
    }

    internal GraphicsPath GetOutlinePath()
    {
        return outlinePath;
    }

    internal void SetOutlinePath(GraphicsPath value)
    {
        outlinePath = value;
    }

    internal Hit GetHit()
    {
        return hit;
    }

    internal void SetHit(Hit value)
    {
        hit = value;
    }

    internal ItemOptions GetLabel()
    {
        return label;
    }

    internal void SetLabel(ItemOptions value)
    {
        label = value;
    }

    /// <summary>
    /// The result is whatever ExportHelper.IsStrictNumber reports for the text; empty text is
    /// passed to it as well.
    /// </summary>
    internal bool HasText()
    {
        return ExportHelper.IsStrictNumber(GetText());
    }

    public Sheet GetSheet()
    {
        return sheet;
    }

    public ShapeKind6 GetKind()
    {
        return kind;
    }

    public void SetKind(ShapeKind6 value)
    {
        kind = value;
    }

    public ShapeKind2 GetStyle()
    {
        return style;
    }

    public void SetStyle(ShapeKind2 value)
    {
        style = value;
    }

    public float GetWidth()
    {
        return width;
    }

    public void SetWidth(float value)
    {
        width = value;
    }

    public float GetHeight()
    {
        return height;
    }

    public void SetHeight(float value)
    {
        height = value;
    }

    public float GetLeft()
    {
        return left;
    }

    public void SetLeft(float value)
    {
        left = value;
    }

    public float GetTop()
    {
        return top;
    }

    public void SetTop(float value)
    {
        top = value;
    }

    public int GetAngle()
    {
        return angle;
    }

    /// <summary>
    /// Set the rotation angle, normalized into the 0..360 range.
    /// </summary>
    public void SetAngle(int value)
    {
        // Negative values wrap upward: -90 gives 270, -450 gives 270, and -360 gives 360 because
        // the remainder is 0.
        if (value < 0)
        {
            angle = 360 + value % 360;
            return;
        }
        // Values above 360 keep only the remainder, so 450 gives 90 and 720 gives 0. Exactly 360
        // is kept as it is, and several bounds tests that check for 0 and 180 treat it as rotated.
        if (value > 360)
        {
            angle = value % 360;
            return;
        }
        angle = value;
    }

    /// <summary>
    /// Whether the angle is closer to 90 or 270 degrees than to 0 or 180.
    /// </summary>
    internal bool IsQuarterTurned()
    {
        // True from 45 up to but not including 135, and from 225 up to but not including 315. So
        // 45 and 134 count, while 44, 135 and 360 do not.
        int current = GetAngle();
        if (current >= 45 && current < 135 || current >= 225 && current < 315)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Builds a new rectangle from left, top, width and height on every call; changing it does not
    /// change the shape.
    /// </summary>
    public RectangleF GetBounds()
    {
        return new RectangleF(left, top, width, height);
    }

    public FillSettings GetHandler()
    {
        return handler;
    }

    public void SetHandler(FillSettings value)
    {
        handler = value;
    }

    public ArrowSpec GetOutline()
    {
        return outline;
    }

    public void SetOutline(ArrowSpec value)
    {
        outline = value;
    }

    public Font GetFont()
    {
        return font;
    }

    public void SetFont(Font value)
    {
        font = value;
    }

    public Color GetTextColor()
    {
        return textColor;
    }

    public void SetTextColor(Color value)
    {
        textColor = value;
    }

    public CellStyleData GetEffects()
    {
        return effects;
    }

    public void SetEffects(CellStyleData value)
    {
        effects = value;
    }

    public AutoFitMode GetStartArrow()
    {
        return startArrow;
    }

    public void SetStartArrow(AutoFitMode value)
    {
        startArrow = value;
    }

    public AutoFitMode GetEndArrow()
    {
        return endArrow;
    }

    public void SetEndArrow(AutoFitMode value)
    {
        endArrow = value;
    }

    public Fill2 GetFill()
    {
        return fill;
    }

    public void SetFill(Fill2 value)
    {
        fill = value;
    }

    public TextRotation GetAlignment()
    {
        return alignment;
    }

    public void SetAlignment(TextRotation value)
    {
        alignment = value;
    }

    internal double GetDashLength()
    {
        return dashLength;
    }

    internal void SetDashLength(double value)
    {
        dashLength = value;
    }

    public bool GetLocked()
    {
        return locked;
    }

    public void SetLocked(bool value)
    {
        locked = value;
    }

    public float GetOpacity()
    {
        return opacity;
    }

    public void SetOpacity(float value)
    {
        opacity = value;
    }

    public float GetMarginLeft()
    {
        return marginLeft;
    }

    public void SetMarginLeft(float value)
    {
        marginLeft = value;
    }

    public float GetMarginTop()
    {
        return marginTop;
    }

    public void SetMarginTop(float value)
    {
        marginTop = value;
    }

    public float GetMarginRight()
    {
        return marginRight;
    }

    public void SetMarginRight(float value)
    {
        marginRight = value;
    }

    public string GetText()
    {
        return text;
    }

    public void SetText(string value)
    {
        text = value;
    }

    public ArrayList GetChildren()
    {
        return children;
    }

    public CheckState2 GetHandles()
    {
        return handles;
    }

    public void SetHandles(CheckState2 value)
    {
        handles = value;
    }

    public IList GetInputs()
    {
        return inputs;
    }

    public void SetInputs(IList value)
    {
        inputs = value;
    }

    public int GetPriority()
    {
        return priority;
    }

    public void SetPriority(int value)
    {
        priority = value;
    }

    public IList GetOutputs()
    {
        return outputs;
    }

    public void SetOutputs(IList value)
    {
        outputs = value;
    }

    public string GetTooltip()
    {
        return tooltip;
    }

    public void SetTooltip(string value)
    {
        tooltip = value;
    }

    public int GetPaddingLeft()
    {
        return paddingLeft;
    }

    public void SetPaddingLeft(int value)
    {
        paddingLeft = value;
    }

    public int GetPaddingTop()
    {
        return paddingTop;
    }

    public void SetPaddingTop(int value)
    {
        paddingTop = value;
    }

    public int GetPaddingRight()
    {
        return paddingRight;
    }

    public void SetPaddingRight(int value)
    {
        paddingRight = value;
    }

    public bool GetIsFlippedH()
    {
        return flippedH;
    }

    public void SetIsFlippedH(bool value)
    {
        flippedH = value;
    }

    public bool GetIsFlippedV()
    {
        return flippedV;
    }

    public void SetIsFlippedV(bool value)
    {
        flippedV = value;
    }

    /// <summary>
    /// Computes on first use, then returns the stored rectangle, including any shifts made by
    /// realignment.
    /// </summary>
    internal RectangleF GetRenderBounds()
    {
        if (!boundsValid)
        {
            ComputeRenderBounds();
        }
        return renderBounds;
    }

    /// <summary>
    /// Computes on first use, then returns the stored rectangle.
    /// </summary>
    internal RectangleF GetLayoutBounds()
    {
        if (!layoutBoundsValid)
        {
            ComputeLayoutBounds();
        }
        return layoutBounds;
    }

    /// <summary>
    /// Requires a model; the answer is whether it has a chart source.
    /// </summary>
    internal bool HasModel()
    {
        return model.GetChartSource() != null;
    }

    public AdjustValues GetAdjustments()
    {
        return adjustments;
    }

    public void SetAdjustments(AdjustValues value)
    {
        adjustments = value;
    }

    /// <summary>
    /// Move the shape by the distance between its position and its render bounds.
    /// </summary>
    private void AlignToRenderBounds()
    {
        // The gap from the render origin to the position is added to both. Left 10 with a render X
        // of 7 gives a gap of 3, so left becomes 13 and the render X becomes 10.
        float offsetX = GetLeft() - GetRenderBounds().X;
        float offsetY = GetTop() - GetRenderBounds().Y;
        SetLeft(GetLeft() + offsetX);
        SetTop(GetTop() + offsetY);
        // The render origin moves with the position, so the gap survives, and each further Draw
        // with realign moves the shape by it again.
        renderBounds.X += offsetX;
        renderBounds.Y += offsetY;
    }

    /// <summary>
    /// Move the shape by the distance between its render bounds and its position.
    /// </summary>
    internal void Realign()
    {
        // This runs in the opposite direction: left 10 with a render X of 7 gives -3, so left
        // becomes 7 and the render X 4. The gap is kept, so each call moves the shape again.
        float offsetX = GetRenderBounds().X - GetLeft();
        float offsetY = GetRenderBounds().Y - GetTop();
        SetLeft(GetLeft() + offsetX);
        SetTop(GetTop() + offsetY);
        renderBounds.X += offsetX;
        renderBounds.Y += offsetY;
    }

    public void EnsureRenderBounds()
    {
        if (!boundsValid)
        {
            ComputeRenderBounds();
        }
    }

    public void EnsureLayoutBounds()
    {
        if (!layoutBoundsValid)
        {
            ComputeLayoutBounds();
        }
    }

    /// <summary>
    /// Returns the canvas, not the fill settings that GetHandler returns.
    /// </summary>
    public Canvas Handler()
    {
        return canvas;
    }

    /// <summary>
    /// This overload sets the canvas field; the other SetHandler overload sets the fill settings.
    /// </summary>
    public void SetHandler(Canvas value)
    {
        canvas = value;
    }

    /// <summary>
    /// Graphics used to measure strings.
    /// </summary>
    public Graphics GetMeasurer()
    {
        if (measurer == null)
        {
            // Only the Graphics is kept; the bitmap is not stored in a field.
            Bitmap bitmap = new Bitmap(1, 1);
            measurer = Graphics.FromImage(bitmap);
        }
        return measurer;
    }

    public void Execute()
    {
        // Draws on the stored canvas with realign, so each call shifts the position by its gap to
        // the render bounds.
        Draw(Handler(), true);
    }

    /// <summary>
    /// Whether the shape has a drawable area.
    /// </summary>
    internal bool Validate()
    {
        // Line, straight connector and BentConnector3 styles are always reported valid, whatever
        // their size.
        if (GetStyle() != ShapeKind2.Line && GetStyle() != ShapeKind2.StraightConnector && GetStyle() != ShapeKind2.BentConnector3)
        {
            // For a free-form shape, each call adds 1 to the stored render width and height and to
            // the shape's own size before the test.
            if (GetStyle() == ShapeKind2.NotPrimitive)
            {
                renderBounds.Width = renderBounds.Width + 1f;
                renderBounds.Height = renderBounds.Height + 1f;
                SetWidth(GetWidth() + 1f);
                SetHeight(GetHeight() + 1f);
            }
            // Any other style is valid only with a positive render width and height; the bounds
            // are computed here if they were not computed yet.
            if (GetRenderBounds().Width <= 0f || GetRenderBounds().Height <= 0f)
            {
                return false;
            }
        }
        return true;
    }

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

    public int Timeout()
    {
        // Always 0.
        return 0;
    }

    internal bool IsConnectorLike()
    {
        // Only shapes whose recorded scene type is plain or slanted text qualify, and the scene is
        // set up by the TextSlantUp draw. Among those, the result is true for the Rectangle,
        // TextSlantUp, TextSlantDown and TextPlainText styles and false for any other style.
        if (scene != null
            && (scene.GetShapeType() == ShapeKind2.TextPlainText
                || scene.GetShapeType() == ShapeKind2.TextSlantUp
                || scene.GetShapeType() == ShapeKind2.TextSlantDown))
        {
            if (GetStyle() != ShapeKind2.Rectangle && GetStyle() != ShapeKind2.TextSlantUp && GetStyle() != ShapeKind2.TextSlantDown)
            {
                return GetStyle() == ShapeKind2.TextPlainText;
            }
            return true;
        }
        return false;
    }

    public bool AllowRetry()
    {
        // True only when the model is an AnnotationField; a null model gives false.
        return (object)model is AnnotationField;
    }

    public bool GetAutoSize()
    {
        return autoSize;
    }

    public void SetAutoSize(bool value)
    {
        autoSize = value;
    }
}
