/*
 * Turns a stream of drawing records into a tree of page nodes. ProcessRecord hands each record to
 * its Accept method, which calls back into this class's state, text, path and image methods. These
 * methods share one canvas whose location is the pen position, one current font and a graphics
 * state that Flush saves and PopState restores. Nodes are added under pageRoot. Whenever
 * pageChanged is set, EnsurePage passes the previous non-empty page to the processing context and
 * starts a new one. After Clear creates nestedView, TryApply forwards records to it until a
 * closing RecordBase4 arrives.
 */
using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Drawing state implementation used to draw metafile records into pages.
/// </summary> 
internal sealed class PageView : IRecordBuffer, IDocumentState
{
    /// <summary>
    /// Set from the constructor argument; finished pages and Commit's marker node are passed to its
    /// ProcessNode as ReaderBase.
    /// </summary>
    private ProcessingContextBase processingContext;
    /// <summary>
    /// Counts Flush calls minus PopState calls; GetAt depends on it matching the number of entries
    /// in stateStack.
    /// </summary>
    private int stateDepth; 
    private ArrowKind mediaKind;
    private CanvasNode canvas;
    private RasterImageStream imageStream;
    private PathDrawTool pathTool;
    private PackageLoader packageLoader;
    private LayerCache layerCache;
    /// <summary>
    /// Null until the first EnsurePage; holds pageRoot as its child.
    /// </summary>
    private ToleranceValue currentPage;
    /// <summary>
    /// Every appended node goes under this node. It is rotated 180 degrees when orientation is
    /// above 1.
    /// </summary>
    internal VisitableNode2 pageRoot; 
    /// <summary>
    /// Node that AppendCurrentNode adds next; BeginImage sets it to the empty image container that
    /// SetCompressed later encodes into.
    /// </summary>
    private NodeBase5 currentNode;
    private StyleSettings3 currentImage;
    /// <summary>
    /// ProcessRecord resets it for any record that is not a NamedRecordBase2, so End2 only extends
    /// text written by the records directly before it.
    /// </summary>
    private TextShape lastText;
    private ElementCache fontCache;
    private byte[] data;
    private bool reservedFlag;
    /// <summary>
    /// While non-null, TryApply sends records here instead of applying them to this view.
    /// </summary>
    internal DocumentViewController nestedView; 
    private FontGlyph currentFont = DefaultFontSettings.DefaultFont.Clone();
    private Stack<ObjectGroupState> stateStack = new Stack<ObjectGroupState>();
    private ObjectGroupState currentState = new ObjectGroupState();
    /// <summary>
    /// Starts true, so the first node that is appended creates the first page.
    /// </summary>
    private bool pageChanged = true;
    private ScaledItem paperSize = PaperSizeRegistry.GetPaperSize(DefaultFontSettings.Alignment, DefaultFontSettings.Indent);
    private int orientation = DefaultFontSettings.Indent;
    private TextMeasurer2 textMeasurer = new TextMeasurer2();
    private string encodingName = DefaultFontSettings.FallbackFamily;
    /// <summary>
    /// ProcessRecord pushes each record here; Open replaces the stack with an empty one.
    /// </summary>
    private Stack<IBinaryRecord> records = new Stack<IBinaryRecord>();
    private IList<Offset2D> points = new List<Offset2D>();
    private bool isActive = true;

    /// <summary>
    /// Initialize runs after the field initializers because it builds the canvas from paperSize and
    /// the state from currentFont.
    /// </summary>
    internal PageView(ReaderBase a)
    {
        processingContext = a;
        Initialize();
    }

    public static readonly float DefaultScale = LayoutMath.PixelsPerPoint();

    /// <summary>
    /// Order matters: the canvas must exist before the state margin and the image stream use it,
    /// and fontCache must exist before it is passed to pathTool.
    /// </summary>
    private void Initialize()
    {
        canvas = new CanvasNode(paperSize);
        currentState.SetMargin(canvas.GetLocation());
        currentState.SetBrush(currentFont);

        imageStream = new RasterImageStream(canvas);
        fontCache = new ElementCache(this, true);
        packageLoader = new PackageLoader(this);
        pathTool = new PathDrawTool(this, fontCache);
        layerCache = new LayerCache(this);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public ProcessingContextBase GetProcessingContext()
    {
        return processingContext;
    }

    /// <summary>
    /// Returns false only when a RecordBase4 other than ComponentHost ends nested mode. The nested
    /// view is then dropped and the state saved earlier is popped, so the caller can apply that
    /// record again here.
    /// </summary>
    public bool TryApply(IBinaryRecord a)
    {
        if (nestedView == null)
        {
            ProcessRecord(a);
            return true;
        }
        else
        {
            if (!(a is RecordBase4))
            {
                nestedView.TryApply(a);
                return true;
            }
            else
            {
                if (a is ComponentHost)
                    return true;
                else
                {
                    nestedView = null;
                    PopState();
                    return false;
                }
            }
        }
    }

    public void SetScaleX(float a, bool b)
    {
        if (b)
            LayoutMath.ResizeFromEdge(canvas, a);
        else
            LayoutMath.ShiftPosition(canvas, a);
    }

    /// <summary>
    /// After moving, the location is scaled: X by GetOpacity2 times the state's X scale, Y likewise
    /// with the Y scale. For example, (10,20) with factor 2, scaleX 1 and scaleY 0.5 becomes
    /// (20,20). The path tool is then moved to the rotated origin point.
    /// </summary>
    public void SetScaleY(float a, bool b)
    {
        if (b)
            LayoutMath.ResizeFromStart(canvas, a);
        else
            LayoutMath.NudgePosition(canvas, a);

        float a_p = canvas.GetLocation().GetX() * canvas.GetOpacity2() * currentState.GetEffects().GetScaleX();
        float b_p = canvas.GetLocation().GetY() * (canvas.GetOpacity2() * currentState.GetEffects().GetScaleY());
        canvas.SetLocation(new Offset2D(a_p, b_p));
        pathTool.SetLocation(LayoutMath.ComputeRotatedPoint(canvas, currentState, 0f, 0f));
    }

    /// <summary>
    /// Moves the pen by one line height of the resolved current font. AdvanceHalfLine below moves
    /// half as far, for example 12 against 6.
    /// </summary>
    public void Reset()
    {
        TextFont2 a_p = fontCache.Resolve(GetFont());
        LayoutMath.OffsetPosition(canvas, a_p.GetLineHeight());
    }
    public void AdvanceHalfLine()
    {
        TextFont2 a_p = fontCache.Resolve(GetFont());
        LayoutMath.OffsetPosition(canvas, a_p.GetLineHeight() * 0.5f);
    }

    public void Begin2()
    {
        LayoutMath.AlignToOrigin(canvas);
    }

    /// <summary>
    /// With no preceding text it advances by one. If IsRectClearShifted returns false for the last
    /// text's box, position and metrics, it also advances by one. Otherwise it appends a resource
    /// string to that text with a width derived from the canvas X scale and shifts the pen by the
    /// same width.
    /// </summary>
    public void End2()
    {
        if (lastText == null)
        {
            LayoutMath.AdvanceByCount(canvas, 1);
            return;
        }
        FloatRect a_p = lastText.GetBoundingBox();
        FloatRect b_p = new FloatRect(a_p.GetLeft(), a_p.GetTop(), a_p.GetWidth(), a_p.GetHeight());
        Offset2D c_p = new Offset2D((float)lastText.GetPosition().GetX(), (float)lastText.GetPosition().GetY());
        if (!LayoutMath.IsRectClearShifted(canvas, currentState.GetEffects().GetAngle(), b_p, c_p, lastText.GetFont().GetLineHeight(), lastText.GetFont().GetSize(),
            GetFont().DrawAdvance()))
        {
            LayoutMath.AdvanceByCount(canvas, 1);
            return;
        }
        float ax_p = LayoutMath.ScaleByPointSix(canvas.GetScaleX());
        lastText.AppendText(ResourceStrings2.GetString(-923334665), ax_p);
        LayoutMath.ShiftPosition(canvas, ax_p);

    }

    public void Save()
    {
        LayoutMath.RetreatAlongAxis(canvas);
    }

    public void Restore()
    {
        LayoutMath.AdvanceByCount(canvas, DefaultFontSettings.LineLimit);
    }

    /// <summary>
    /// Accepted and ignored, like the other empty members below.
    /// </summary>
    public void SetSmooth(bool a)
    {
    }

    public void SetDashed(bool a)
    {
    }

    public void SetSpacing(int a)
    {
    }

    public void Push()
    {
    }

    public void Pop()
    {
    }

    public void Rewind()
    {
    }

    /// <summary>
    /// Always returns true.
    /// </summary>
    public bool HasPendingData()
    {
        return true;
    }

    public void Pause()
    {
    }

    /// <summary>
    /// Resets the per-page drawing state but keeps currentPage and pageRoot, so later nodes still
    /// go into the open page.
    /// </summary>
    public void Open()
    {
        RefreshCanvas();
        currentNode = null;
        lastText = null;
        records = new Stack<IBinaryRecord>();
    }
    /// <summary>
    /// The argument is ignored. Moves any closed path's nodes into the page, with the pen moved to
    /// the path end, and then clears the layer cache's local entries.
    /// </summary>
    public void SetIndent(int a)
    {
        SetVisible(true);
        layerCache.ClearLocal();
    }

    /// <summary>
    /// EnsurePage first passes on the current page if it is non-empty and starts a new one. An
    /// enabled zero-sized ToleranceValue is then sent to the context.
    /// </summary>
    public void Commit()
    {
        EnsurePage();
        ToleranceValue a_p = new ToleranceValue(0f, 0f);
        a_p.SetIsEnabled(true);
        ((ReaderBase)GetProcessingContext()).ProcessNode(a_p);
    }

    public void SetLevel(int a)
    {
    }

    public void SetAutoFlush(bool a)
    {
    }
    /// <summary>
    /// The argument is ignored. Starts a new image and adds its still-empty container to the page
    /// at once; SetCompressed fills that container later.
    /// </summary>
    public void SetAlignment(int a)
    {
        BeginImage();
        AppendCurrentNode();
    }

    /// <summary>
    /// Once currentImage has been set it is not cleared again in this class, so after the first
    /// image each write starts a fresh image first.
    /// </summary>
    public void WriteBytes(byte[] a, int b, bool c)
    {
        if (currentImage != null)
        {
            SetAlignment(imageStream.GetPageIndex());
        }

        imageStream.WriteBytes(a, b, c);
    }

    /// <summary>
    /// Acts only while currentNode is a VisitableNode2, the container from BeginImage. The flag
    /// chooses encoded data over the completed output. A binding above 1 takes the index from the
    /// slot, otherwise from the repeat count. If the image has a pattern style and the state is not
    /// locked, a hidden copy with a white style is encoded as a second node, appended and left as
    /// currentNode.
    /// </summary>
    public void SetCompressed(bool a)
    {
        if (currentNode == null || !(currentNode is VisitableNode2))
            return;

        VisitableNode2 a_p = (VisitableNode2)currentNode;
        if (a)
            currentImage.set_Data(imageStream.GetEncodedData(true));
        else
            currentImage.set_Data(imageStream.CompleteOutput(true));

        currentImage.SetLeft(imageStream.GetOrigin().GetX());
        currentImage.SetTop(imageStream.GetOrigin().GetY());
        currentImage.set_Parent(imageStream.GetParameters().GetBinding());
        if ((int)imageStream.GetParameters().GetBinding() > 1)
            currentImage.set_Index(imageStream.GetParameters().GetSlot());
        else
            currentImage.set_Index(imageStream.GetParameters().GetRepeat());
        currentImage.set_Owner(imageStream.GetParameters().GetShape());
        currentImage.set_Order(imageStream.GetExtraInfo().GetOrder());
        currentImage.set_Visible(currentState.GetIsLocked());

        float x_p = imageStream.GetDpiX();
        float y_p = imageStream.GetDpiY();
        ImageEncoder3.Encode(currentImage, a_p, x_p, y_p, imageStream.GetWidth());
        if (currentImage.get_Style() != null && !currentState.GetIsLocked())
        {
            StyleSettings3 b_p = (StyleSettings3)currentImage.CreateSnapshot();
            b_p.set_Style(new Color5((short)255, (short)255, (short)255));
            b_p.set_Visible(false);
            currentNode = ImageEncoder3.Encode(b_p, x_p, y_p, imageStream.GetWidth());
            AppendCurrentNode();
        }
    }
    /// <summary>
    /// Starts a new image and registers a PlotStyleRecord under key a in the dictionary chosen by
    /// b. That record becomes the layer cache's current brush, which Rollback later fills in.
    /// </summary>
    public void Insert(int a, PatternType b)
    {
        BeginImage();
        if (currentImage == null)
            return;
        PlotStyleRecord a_p = new PlotStyleRecord(a, imageStream.GetHeight(), imageStream.GetStride());
        a_p.SetWidth(imageStream.GetDpiX());
        a_p.SetHeight(imageStream.GetDpiY());
        a_p.SetIsVisible(currentState.GetIsVisible());
        // The padding is only applied when it differs from Offset2D.Empty.
        if (currentState.GetPadding() != Offset2D.Empty)
            a_p.SetPosition(currentState.GetPadding());
        layerCache.SelectDictionary(b).Add(a, a_p);
        layerCache.SetBrush(a_p);
    }

    /// <summary>
    /// Completes the image with the unencoded output, then copies its data, visibility and mode
    /// into the brush set by Insert. It returns early if there is no image data, and it requires
    /// that brush to be a PlotStyleRecord.
    /// </summary>
    public void Rollback()
    {
        SetCompressed(false);
        if (currentImage == null)
            return;
        StyleSettings3 a_p = currentImage;
        if (a_p.get_Data() == null)
            return;
        PlotStyleRecord b_p = (PlotStyleRecord)layerCache.GetBrush();
        b_p.SetMaskData(a_p.get_Data());
        b_p.SetIsVisible(a_p.get_Visible());
        b_p.SetStyle(a_p.get_Mode());
    }

    /// <summary>
    /// Swaps currentNode only for the duration of the append, so a pending image or text node is
    /// kept.
    /// </summary>
    private void AddNode(VisitableNode2 a)
    {
        NodeBase5 pending = currentNode;
        currentNode = a;
        AppendCurrentNode();
        currentNode = pending;
    }

    /// <summary>
    /// Configures the stream from the current state. A pattern anchor becomes the image style.
    /// </summary>
    private void BeginImage()
    {
        imageStream.Setup(currentState);
        currentImage = new FreeShape();
        currentImage.set_Visible(false);
        if (imageStream.GetDataLength() > 0)
            currentImage.SetDataLength(imageStream.GetDataLength());
        if (currentState.GetAnchor() != null && currentState.GetAnchor().GetKind() == ColorModel3.Pattern)
        {
            currentImage.set_Style(currentState.GetAnchor());
            currentImage.set_Visible(false);
        }
        VisitableNode2 a = new VisitableNode2();
        currentNode = a;
    }

    /// <summary>
    /// Accept calls back into this object's IRecordBuffer and IDocumentState members.
    /// </summary>
    private void ProcessRecord(IBinaryRecord a)
    {
        records.Push(a);
        if (!(a is NamedRecordBase2))
        {
            lastText = null;
        }
        a.Accept(this);
    }

    /// <summary>
    /// For a locked glyph source, characters are offset and unmapped ones masked. Zero glyph widths
    /// are filled from b when the source is an IndexedCollection. Non-empty c, any state flag or g
    /// sends the text to the path tool; otherwise it becomes a TextShape.
    /// </summary>
    public void Write(char[] a, int[] b, int[] c, bool g)
    {
        char[] str = a;
        if (GetFont().IsFromGlyph() && GetFont().GlyphSource().IsLocked())
        {
            str = ElementCache.OffsetChars(a);
            str = GetFont().GlyphSource().MaskUnmapped(str);
            if (b != null)
            {
                if (b.Length != 0 && GetFont().GlyphSource() is IndexedCollection)
                {
                    UpdateGlyphWidths(str, b, (IndexedCollection)GetFont().GlyphSource());
                }
            }
        }

        if (NeedsPathRendering(b, c) || g)
            pathTool.AddPolyPolygon(str, b, c, g);
        else
        {
            string a_p = new string(str);

            TextFont2 b_p = fontCache.Resolve(GetFont());
            FloatPoint c_p = textMeasurer.MeasureTextLine(a_p, b_p);
            if(lastText == null)
                AddText(a_p, c_p, b_p, b);
            else
                AddText(a_p, c_p, b_p, b);
            // Compares the last character with '\r'; an empty string moves the pen by its measured
            // width. A character above '\r' moves the pen by the measured width; '\r' or any lower
            // character moves it down by one line height.
            if (a_p.Length == 0 || a_p[a_p.Length - 1] > '\r')
                LayoutMath.ShiftPosition(canvas, (float)c_p.GetX());
            else
                LayoutMath.MoveForward(canvas, b_p.GetLineHeight());
        }
    }

    /// <summary>
    /// Any name other than the fallback family round-trips the text through Encoding.Default bytes
    /// into the named encoding; Encoding.GetEncoding throws for an unknown name.
    /// </summary>
    private string ConvertEncoding(string a, string b)
    {
        if (b != DefaultFontSettings.FallbackFamily)
        {
            byte[] a_p = System.Text.Encoding.Default.GetBytes(a);
            return System.Text.Encoding.GetEncoding(b).GetString(a_p);
        }
        else
            return a;
    }

    /// <summary>
    /// The nested controller is created once, marked busy when a page change is pending, and handed
    /// the current page, pageRoot and pen location.
    /// </summary>
    public void Clear()
    {
        if (nestedView == null)
        {
            nestedView = new DocumentViewController((ReaderBase)GetProcessingContext());
            nestedView.SetDirty(true);
        }
        if (pageChanged)
        {
            nestedView.SetBusy(true);
        }
        nestedView.SetPageSize(currentPage);
        nestedView.SetOverlay(pageRoot);
        nestedView.GetContext().SetLocation(canvas.GetLocation());
    }

    /// <summary>
    /// Only b and the state flags decide; a is not read.
    /// </summary>
    private bool NeedsPathRendering(int[] a, int[] b)
    {
        if (b != null && b.Length != 0)
            return true;
        if (currentState.AnyFlagSet())
            return true;
        return false;
    }

    /// <summary>
    /// The base point subtracts ascent and descent from the pen and is shifted by the path tool's
    /// current offset when one exists. A non-zero state angle rotates the text about its position
    /// by the negated angle.
    /// </summary>
    private void AddText(string a, FloatPoint b, TextFont2 c, int[] g)
    {
        Offset2D a_p = LayoutMath.ComputeBasePoint(canvas, -c.GetAscent(), -c.GetDescent(), (float)b.GetX());
        Brush3 b_p = BrushFactory.CreateBrush(currentState.GetAnchor());
        float x = 0f;
        float y = 0f;
        if (pathTool.GetValue() != null)
        {
            x = (float)pathTool.GetValue().GetCurrent().GetOffsetX();
            y = (float)pathTool.GetValue().GetCurrent().GetOffsetY();
        }
        lastText = new TextShape(c, b_p, null, new Vector3D2(a_p.GetX() + x, a_p.GetY() + y), a, new FloatPoint((float)b.GetX(), (float)b.GetY()),
            0);
        if (currentState.GetEffects().GetAngle() != 0)
        {
            AffineMatrix8 z = new AffineMatrix8();
            z.Rotate(-currentState.GetEffects().GetAngle(), new Offset2D((float)lastText.GetPosition().GetX(), (float)lastText.GetPosition().GetY()));
            float[] m = z.ToArray();
            Transform2 q = new Transform2(m[0], m[1], m[2], m[3], m[4], m[5]);
            lastText.SetCurrent(q);
        }
        currentNode = lastText;
        AppendCurrentNode();
    }

    /// <summary>
    /// Only entries whose size is still 0 are set, to 2048 / font size * width * scale. For
    /// example, size 12, width 6 and scale 1 give 1024. b must be at least as long as a, and
    /// pathTool.GetValue must be non-null.
    /// </summary>
    private void UpdateGlyphWidths(char[] a, int[] b, IndexedCollection c)
    {
        for(int i = 0; i < a.Length; ++i)
        {
            MetafileRecordState a_p = (MetafileRecordState)c.FindItem(a[i]);
            if (a_p != null)
            {
                if (a_p.GetSize() == 0)
                {
                    int len_p = (int)(2048f / GetFont().Size() * (b[i] * pathTool.GetValue().GetCurrent().GetScale()));
                    a_p.SetSize(len_p);
                }
            }
        }
    }

    /// <summary>
    /// A pending page change is resolved before the first append, so the node lands on the new
    /// page.
    /// </summary>
    private void AppendCurrentNode()
    {
        if (currentNode != null)
        {
            if (pageChanged)
            {
                EnsurePage();
                pageChanged = false;
            }
                
            pageRoot.AddChild(currentNode);
        }
    }

    /// <summary>
    /// An existing empty page is reused rather than passed on. For orientation above 1 the root is
    /// rotated 180 degrees about the page center, for example (300,400) for a 600 by 800 page.
    /// </summary>
    private void EnsurePage()
    {
        if (currentPage != null && IsPageEmpty(currentPage))
            return;

        if (currentPage != null)
            ((ReaderBase)GetProcessingContext()).ProcessNode(currentPage);

        currentPage = new ToleranceValue(paperSize.GetAlpha(), paperSize.GetHeight());
        pageRoot = new VisitableNode2();
        if (orientation > 1)
        {
            Transform2 a_p = new Transform2();
            a_p.RotateAt(180, new Vector3D2(paperSize.GetAlpha() / 2, paperSize.GetHeight() / 2));
            pageRoot.SetCurrent(a_p);
        }
        currentPage.AddChild(pageRoot);
    }

    /// <summary>
    /// Only container children with at least one child count as content; a page holding an empty
    /// pageRoot is empty.
    /// </summary>
    private bool IsPageEmpty(ContainerElement a)
    {
        for (int i = 0; i < a.ChildCount(); ++i)
        {
            NodeBase5 a_p = a[i];
            if ((a_p is ContainerElement) && (((ContainerElement)a_p).ChildCount() != 0))
                return false;
        }

        return true;
    }

    private FontGlyph GetFont()
    {
        return currentFont;
    }

    private void RefreshCanvas()
    {
        canvas.Refresh();
    }
	
	public ITextRenderer GetHeader()
    {
        return fontCache;
    }

    /// <summary>
    /// These accessor pairs all read and write the same currentFont; only SetWriter also updates
    /// the state's brush.
    /// </summary>
    public FontGlyph GetWriter(bool a) 
    {
        return currentFont;
    }

    public void SetWriter(FontGlyph a, bool b)
    {
        currentFont = a;
        currentState.SetBrush(a);
    }

    public void SetStream(FontGlyph a)
    {
        currentFont = a;
    }

    public FontGlyph GetStream() 
    {
        return currentFont;
    }

    public void SetBuffer(FontGlyph a)
    {
        currentFont = a;
    }

    public FontGlyph GetBuffer() 
    {
        return currentFont;
    }

    /// <summary>
    /// Always ASCII; SetEncoding ignores its input.
    /// </summary>
    public System.Text.Encoding GetEncoding(bool a) 
    {
        return System.Text.Encoding.ASCII;
    }

    public void SetEncoding(System.Text.Encoding a, bool b)
    {
    }

    public IGraphicsState2 GetCurrent()
    {
        return currentState;
    }

    /// <summary>
    /// Walks the stack from the top, calling MoveNext stateDepth − a times. With depth 3, a = 2
    /// gives the most recent push and a = 0 the third from the top. a must lie between 0 and
    /// stateDepth, because an enumerator that never moved has no Current.
    /// </summary>
    public IGraphicsState2 GetAt(int a)
    {
        if (a == stateDepth)
        {
            return currentState;
        }
        System.Collections.Generic.Stack<ObjectGroupState>.Enumerator enumerator = this.stateStack.GetEnumerator(); 
        for (int i = stateDepth; i > a; --i)
        {
            enumerator.MoveNext();
        }
        return enumerator.Current;
    }

    /// <summary>
    /// Changes only the counter, not the stack.
    /// </summary>
    public void SetStackDepth(int a)
    {
        this.stateDepth = a;
    }

    public int GetSize()
    {
        return this.stateDepth;
    }

    /// <summary>
    /// The pen location is stored in the state's margin so PopState can restore it. What is pushed
    /// is the object returned by GetTag, and currentState stays in use.
    /// </summary>
    public void Flush()
    {
        this.currentState.SetMargin(this.canvas.GetLocation());
        this.stateStack.Push((ObjectGroupState)this.currentState.GetTag());
        this.layerCache.SyncState();
        this.stateDepth++;
    }

    /// <summary>
    /// Stack.Pop throws when no Flush preceded it.
    /// </summary>
    public void PopState()
    {
        this.layerCache.SyncState();
        this.currentState = stateStack.Pop();
        this.canvas.SetLocation(this.currentState.GetMargin());
        this.stateDepth--;
    }

    /// <summary>
    /// Replaces the current state with a default one and leaves the saved stack untouched.
    /// </summary>
    public void Close()
    {
        this.currentState = new ObjectGroupState();
    }
    public void SetCurrentFrame(ShadingState a)
    {
    }

    public ShadingState GetCurrentFrame()
    {
        return null;
    }

    public void SetDepth(int a)
    {
    }

    public void SetCapacity(int a)
    {
    }

    public void Enter()
    {
    }

    public void Leave()
    {
    }

    public IDictionary<int, ShadingState> GetFrameMap()
    {
        return null;
    }

    public Stack<ShadingState> GetFrameStack()
    {
        return null;
    }

    public void SetMark(int a)
    {
    }

    public void SetOffset(int a)
    {
    }

    public int GetOffset()
    {
        return 0;
    }

    /// <summary>
    /// The locked flag also decides image visibility and whether SetCompressed adds the white copy.
    /// </summary>
    public void SetEnabled2(bool a)
    {
        this.currentState.SetIsLocked(a);
    }

    public bool GetEnabled2()
    {
        return this.currentState.GetIsLocked();
    }

    /// <summary>
    /// Unlike ApplyAttributes, this does not set pageChanged, so the open page keeps its size.
    /// </summary>
    public void SetOptions(IColorAdjustment a)
    {
        ScaledItem b = a as ScaledItem;
        if (b == null)
            throw new ArgumentException(ResourceStrings2.GetString(-922796476));
        this.paperSize = b;
        canvas.Apply(a);
        RefreshCanvas();
    }

    public IColorAdjustment GetOptions()
    {
        return paperSize;
    }

    /// <summary>
    /// Looks up the same paper index for the new orientation and resizes the canvas; pageChanged is
    /// not set.
    /// </summary>
    public void SetVersion(int a)
    {
        if (orientation == a)
            return;
        orientation = a;
        paperSize = (ScaledItem)PaperSizeRegistry.GetPaperSize(paperSize.GetIndex(), orientation);
        canvas.Apply(paperSize);
        RefreshCanvas();
    }

    public int GetVersion()
    {
        return orientation;
    }

    public void SetTable(ArrowKind a)
    {
        mediaKind = a;
    }

    public ArrowKind GetTable()
    {
        return mediaKind;
    }

    /// <summary>
    /// Only the canvas field is replaced; the objects built from the old canvas in Initialize are
    /// not recreated here.
    /// </summary>
    public void SetContext(IRenderOptions a)
    {
        if (!(a is CanvasNode))
            throw new ArgumentException(ResourceStrings2.GetString(-922796505));
        canvas = (CanvasNode)a;
    }

    public IRenderOptions GetContext()
    {
        return canvas;
    }

    public void SetData(byte[] a)
    {
        data = a;
    }

    public byte[] GetData()
    {
        return data;
    }

    /// <summary>
    /// Negative or missing values mean that an attribute is not given. For example, index −1 with
    /// an unknown name and a size of 210 by 297 gives a custom paper. A changed orientation or size
    /// sets pageChanged, so EnsurePage starts the next page immediately. The media kind is updated
    /// without affecting the page.
    /// </summary>
    public void ApplyAttributes(AttributeBuilder a)
    {
        bool changed = false;

        if (a.GetOrientation() >= 0 && a.GetOrientation() != orientation)
        {
            orientation = a.GetOrientation();
            changed = true;
            pageChanged = true;
        }

        if (a.GetPaperIndex() >= 0 && a.GetPaperIndex() != paperSize.GetIndex())
        {
            paperSize = (ScaledItem)PaperSizeRegistry.GetPaperSize(a.GetPaperIndex(), orientation).WithFactor(canvas.GetWidth());
            canvas.Apply(paperSize);
            changed = true;
            pageChanged = true;
        }

        ScaledItem inv_p = null;
        // A paper name is used only when no index was given. A custom width and height apply only
        // when neither the index nor the name resolved.
        if (a.GetPaperIndex() < 0 && a.GetPaperName() != null)
        {
            inv_p = PaperSizeRegistry.FindPaperSize(a.GetPaperName(), orientation);
            if (inv_p != null)
            {
                paperSize = (ScaledItem)inv_p.WithFactor(canvas.GetWidth());
                canvas.Apply(paperSize);
                changed = true;
                pageChanged = true;
            }
        }

        if (a.GetPaperIndex() < 0 && inv_p == null && a.GetPaperWidth() > 0 && a.GetPaperHeight() > 0)
        {
            paperSize = PaperSizeRegistry.CreatePaperSize(a.GetPaperWidth(), a.GetPaperHeight(), a.GetPaperName(), orientation);
            canvas.Apply(paperSize);
            changed = true;
            pageChanged = true;
        }

        if (a.GetMediaType() >= 0)
        {
            ArrowKind g = PaperSizeRegistry.GetMediaKind(a.GetMediaType());
            if (mediaKind != g)
            {
                mediaKind = g;
            }
        }

        if (pageChanged)
        {
            EnsurePage();
            pageChanged = false;
        }

        if (changed)
        {
            canvas.Commit();
            canvas.Refresh();
            RefreshCanvas();
        }
    }
	
    /// <summary>
    /// Any pending image is completed first, then the canvas bounds are set from a and the current
    /// font metrics.
    /// </summary>
    public void SetWidth(int a)
    {
        SetCompressed(false);
        FontGlyph b = GetFont();
        canvas.SetBounds(a, b.Size(), b.BearingX(),
            b.BearingY(), b.Advance());
    }

    public void SetStyle(IImageData a)
    {
        if(!(a is RasterImageStream))
            throw new ArgumentException(ResourceStrings2.GetString(-922796488));
        imageStream = (RasterImageStream)a;
    }

    public IImageData GetStyle()
    {
        return imageStream;
    }

    public IGraphicsContext GetBody()
    {
        return pathTool;
    }

    public void SetLength(int a)
    {
        pathTool.SetLength(a);
    }

    /// <summary>
    /// Does nothing unless the path is closed. With a true, the pen also moves to the path's end
    /// point.
    /// </summary>
    public void SetVisible(bool a)
    {
        if (pathTool.IsPathClosed())
        {
            if (a)
            {
                canvas.SetLocation(new Offset2D(pathTool.GetLocation().GetX(), pathTool.GetLocation().GetY()));
            }
            foreach (VisitableNode2 a_p in pathTool.GetValueList())
            {
                AddNode(a_p);
            }
        }
    }

    public void SetFilter(AlignmentKind3 a)
    {
    }

    public void SetLayer(FloatRectangle a)
    {
    }

    public FloatRectangle GetLayer()
    {
        return null;
    }

    public RasterImage2 GetPackageLoader()
    {
        return packageLoader;
    }

    public IGraphicsState GetGeometry()
    {
        return layerCache;
    }

    public void SetBold(bool a)
    {
    }

    public bool IsDirty()
    {
        return false;
    }

    public EntryListHolder GetEntryList()
    {
        return null;
    }

    /// <summary>
    /// Resets the canvas fill, sets its width to 300 and pushes a layer cache state.
    /// </summary>
    public void Commit2()
    {
        canvas.SetFill(CanvasNode.DefaultFill); 
        canvas.SetWidth(300);
        layerCache.PushState();
    }
}
