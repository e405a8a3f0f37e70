/// <summary>
/// Key that adds a raster operation to the base value's identity. Two keys are equal only when
/// their runtime types match, the base IsSameAs check passes and the pen styles are equal; the hash
/// mixes the same two parts so equal keys hash alike.
/// </summary>
internal sealed class PenKey : ValueBase3 {
    private RasterOp penStyle;
    internal RasterOp GetPenStyle() {
        return penStyle;
    }

    internal void SetPenStyle(RasterOp a) {
        penStyle = a;
    }

    public override string ToString() {
        // Formats the base text and the pen style through a resource format string; the style is
        // passed as the enum value.
        return string.Format(ResourceStrings2.GetString(-923736768), base.ToString(), GetPenStyle());
    }

    /// <summary>
    /// Runs the base comparison first so the cheaper style check only decides between keys whose
    /// inherited state already matches.
    /// </summary>
    protected bool HasSamePenStyle(PenKey a) {
        if (!IsSameAs(a)) {
            return false;
        }

        return penStyle == a.penStyle;
    }

    public override bool Equals(object a) {
        if (a == null) {
            return false;
        }

        // Reference shortcut: an instance is always equal to itself without comparing any fields.
        if ((object)this == a) {
            return true;
        }

        // Compares exact runtime types, so an object of another type never equals this key, even
        // if it holds the same values.
        if (a.GetType() != GetType()) {
            return false;
        }

        return HasSamePenStyle((PenKey)a);
    }

    public override int GetHashCode() {
        // Multiplication binds tighter than XOR, so this is (base * 397) ^ style, with the style
        // cut to 16 bits. Example: base hash 1 and style value 13 give 397 ^ 13 = 384.
        return base.GetHashCode() * 397 ^ (ushort)penStyle;
    }
}

internal sealed class ContentWriter2 : CollectionWriterBase {
    /// <summary>
    /// Writes the cloned style's record data first and its cached style data second; a reader must
    /// consume them in the same order. Any other record type fails at the cast.
    /// </summary>
    internal override void WriteBinary(System.IO.BinaryWriter a, RecordBase7 b) {
        var c = (ClonedStyle)b;
        new MxlRecordWriter().WriteBinary(a, c);
        new CustomDataSerializer().WriteBinary(a, c.GetCachedStyle());
    }
}

internal sealed partial class DeviceContext2 {
    private float deviceWidth;
    private float deviceHeight;
    private LineStyle4 mapMode = LineStyle4.Text;
    private IntRectangle windowRect;
    private IntRectangle viewportRect;
    private StoreHandle defaultPen = new StoreHandle();
    /// <summary>
    /// Starts true; the renderer constructor replaces it with a check on the renderer's source.
    /// </summary>
    private bool isMemoryDc = true;
    private AffineMatrix8 worldTransform = new AffineMatrix8();
    private AffineMatrix8 pageTransform = new AffineMatrix8();
    private AffineMatrix8 combinedTransform = new AffineMatrix8();
    /// <summary>
    /// Starts with no slots, so RegisterHandle stores nothing until a sized table is set through
    /// SetHandleTable.
    /// </summary>
    private object[] handleTable = new object[0];
    private DisposableResource selectedBrush;
    private Pen4 selectedRegion;
    private FontDescriptor selectedPalette;
    private Color2 foregroundColor = Color2.fghq();
    private RecordFlag3 backgroundMode = RecordFlag3.Opaque;
    private ushort polyFillMode;
    private PolygonFillMode selectedFormat;
    private IntPoint currentPosition = new IntPoint(0, 0);

    private RasterOp rasterOperation = RasterOp.R2_COPYPEN;

    private RasterImage3 primaryFont;
    private RasterImage3 secondaryFont;
    private Color2 backgroundColor = Color2.fgmq();
    private ushort textJustifyCount;
    private ushort layoutFlags;
    private CodeKind stretchMode = CodeKind.ColorOnColor;
    private PathData3 selectedBitmap;
    private short drawLevel;
    /// <summary>
    /// SaveState pushes snapshots and RestoreState pops them; the count is the current save depth.
    /// </summary>
    private System.Collections.Generic.Stack<SavedState> savedStates = new System.Collections.Generic.Stack<SavedState>();
    private StoreHandle selectedPen;

    private RecordKind3 textMetrics;
    private bool textDirty;
    private StoreHandle backupPen = new StoreHandle();
    private RenderSettings10 metaFormat;

    private AffineMatrix8 baseTransform = new AffineMatrix8();

    /// <summary>
    /// Starts as a large fixed rectangle rather than an empty one. SaveState and RestoreState carry
    /// it like the rest of the drawing state.
    /// </summary>
    private IntRectangle clipRect = new IntRectangle(-4194304, -4194304, 0x800000, 0x800000);
    private bool flipped;

    /// <summary>
    /// Built without a renderer, so GetScreenWidth and GetScreenHeight return 0 for this context.
    /// </summary>
    public DeviceContext2(bool a) {
        isMemoryDc = a;
    }

    /// <summary>
    /// Keeps the renderer for the screen size queries. The memory flag is true only when the
    /// source's metadata is ColorMode8.Disk.
    /// </summary>
    public DeviceContext2(MetafileRenderer a) {
        cnwe = a;
        isMemoryDc = cnwe.GetSource().CreateMetadata() == ColorMode8.Disk;
    }

    internal LineStyle4 GetMapMode() {
        return mapMode;
    }

    /// <summary>
    /// The order matters: the mode is stored first because ApplyIsotropicScale reads it. Isotropic
    /// mode then fixes the viewport size, and only after that is the world transform rebuilt from
    /// the adjusted rectangles.
    /// </summary>
    internal void SetMapMode(LineStyle4 a) {
        mapMode = a;
        ApplyIsotropicScale();
        UpdateBaseTransform();
    }

    internal IntRectangle GetWindowRect() {
        return windowRect;
    }

    /// <summary>
    /// Stores the rectangle only. Unlike OffsetWindow and ScaleWindow, it does not rebuild the
    /// world transform.
    /// </summary>
    internal void SetWindowRect(IntRectangle a) {
        windowRect = a;
    }

    /// <summary>
    /// Moves the window origin and rebuilds the world transform so that mapping follows the new
    /// offset.
    /// </summary>
    public void OffsetWindow(IntPoint a) {
        windowRect.SetLocation(a);

        UpdateBaseTransform();
    }

    public void ScaleWindow(PixelPoint a) {
        windowRect.SetSize(a);

        UpdateBaseTransform();
    }

    internal IntRectangle GetViewportRect() {
        return viewportRect;
    }

    /// <summary>
    /// Like SetWindowRect, this does not rebuild the world transform.
    /// </summary>
    internal void SetViewportRect(IntRectangle a) {
        viewportRect = a;
    }

    public void OffsetViewport(IntPoint a) {
        viewportRect.SetLocation(a);

        UpdateBaseTransform();
    }

    public void ScaleViewport(PixelPoint a) {
        viewportRect.SetSize(a);

        UpdateBaseTransform();
    }

    /// <summary>
    /// Returns the result of Clone rather than the stored matrix. Setters store the passed matrix
    /// itself, and GetBaseTransform returns its field directly.
    /// </summary>
    internal AffineMatrix8 GetWorldTransform() {
        return worldTransform.Clone();
    }

    internal void SetWorldTransform(AffineMatrix8 a) {
        worldTransform = a;
    }

    internal AffineMatrix8 GetPageTransform() {
        return pageTransform.Clone();
    }

    internal void SetPageTransform(AffineMatrix8 a) {
        pageTransform = a;
    }

    internal AffineMatrix8 GetCombinedTransform() {
        return combinedTransform.Clone();
    }

    internal void SetCombinedTransform(AffineMatrix8 a) {
        combinedTransform = a;
    }

    internal AffineMatrix8 GetBaseTransform() {
        return baseTransform;
    }

    internal void SetBaseTransform(AffineMatrix8 a) {
        baseTransform = a;
    }

    internal StoreHandle GetBackupPen() {
        return backupPen;
    }

    internal void SetBackupPen(StoreHandle a) {
        backupPen = a;
    }

    internal object[] GetHandleTable() {
        return handleTable;
    }

    internal void SetHandleTable(object[] a) {
        handleTable = a;
    }

    internal DisposableResource GetSelectedBrush() {
        return selectedBrush;
    }

    internal void SetSelectedBrush(DisposableResource a) {
        selectedBrush = a;
    }

    internal Pen4 GetSelectedRegion() {
        return selectedRegion;
    }

    internal void SetSelectedRegion(Pen4 a) {
        selectedRegion = a;
    }

    internal StoreHandle GetSelectedPen() {
        return selectedPen;
    }

    internal void SetSelectedPen(StoreHandle a) {
        selectedPen = a;
    }

    internal FontDescriptor GetSelectedPalette() {
        return selectedPalette;
    }

    internal void SetSelectedPalette(FontDescriptor a) {
        selectedPalette = a;
    }

    internal PathData3 GetSelectedBitmap() {
        return selectedBitmap;
    }

    internal void SetSelectedBitmap(PathData3 a) {
        selectedBitmap = a;
    }

    internal Color2 GetForegroundColor() {
        return foregroundColor;
    }

    internal void SetForegroundColor(Color2 a) {
        foregroundColor = a;
    }

    internal RecordFlag3 GetBackgroundMode() {
        return backgroundMode;
    }

    internal void SetBackgroundMode(RecordFlag3 a) {
        backgroundMode = a;
    }

    internal Color2 GetBackgroundColor() {
        return backgroundColor;
    }

    internal void SetBackgroundColor(Color2 a) {
        backgroundColor = a;
    }

    internal ushort GetPolyFillMode() {
        return polyFillMode;
    }

    internal void SetPolyFillMode(ushort a) {
        polyFillMode = a;
    }

    internal PolygonFillMode GetSelectedFormat() {
        return selectedFormat;
    }

    internal void SetSelectedFormat(PolygonFillMode a) {
        selectedFormat = a;
    }

    public IntPoint GetCurrentPosition() {
        return currentPosition;
    }

    public void SetCurrentPosition(IntPoint a) {
        currentPosition = a;
    }

    internal RasterOp GetRasterOperation() {
        return rasterOperation;
    }

    internal void SetRasterOperation(RasterOp a) {
        rasterOperation = a;
    }

    internal RasterImage3 GetPrimaryFont() {
        return primaryFont;
    }

    internal void SetPrimaryFont(RasterImage3 a) {
        primaryFont = a;
    }

    internal RasterImage3 GetSecondaryFont() {
        return secondaryFont;
    }

    internal void SetSecondaryFont(RasterImage3 a) {
        secondaryFont = a;
    }

    internal bool GetFlipped() {
        return flipped;
    }

    internal void SetFlipped(bool a) {
        flipped = a;
    }

    internal StoreHandle GetDefaultPen() {
        return defaultPen;
    }

    internal void SetDefaultPen(StoreHandle a) {
        defaultPen = a;
    }

    internal ushort GetTextJustifyCount() {
        return textJustifyCount;
    }

    internal void SetTextJustifyCount(ushort a) {
        textJustifyCount = a;
    }

    internal ushort GetLayoutFlags() {
        return layoutFlags;
    }

    internal void SetLayoutFlags(ushort a) {
        layoutFlags = a;
    }

    internal CodeKind GetStretchMode() {
        return stretchMode;
    }

    internal void SetStretchMode(CodeKind a) {
        stretchMode = a;
    }

    internal short GetDrawLevel() {
        return drawLevel;
    }

    internal void SetDrawLevel(short a) {
        drawLevel = a;
    }

    internal RecordKind3 GetTextMetrics() {
        return textMetrics;
    }

    internal void SetTextMetrics(RecordKind3 a) {
        textMetrics = a;
    }

    internal bool IsTextDirty() {
        return textDirty;
    }

    internal void SetTextDirty(bool a) {
        textDirty = a;
    }

    /// <summary>
    /// Returns 0 when the context was built without a renderer; otherwise it reads the renderer
    /// source's width.
    /// </summary>
    public int GetScreenWidth() {
        if (cnwe == null) {
            return 0;
        }

        return cnwe.GetSource().GetWidth();
    }

    public int GetScreenHeight() {
        if (cnwe == null) {
            return 0;
        }

        return cnwe.GetSource().GetHeight();
    }

    public bool IsMemoryDcFlag() {
        return isMemoryDc;
    }

    public IntRectangle GetClipRect() {
        return clipRect;
    }

    public void SetClipRect(IntRectangle a) {
        clipRect = a;
    }

    /// <summary>
    /// Pushes a snapshot of the drawing state. Transforms, the selected region and the default pen
    /// are stored as clones; the brush is stored as its GetValue result. The handle table, selected
    /// pen, fonts, flipped flag, backup pen, device size, base transform and meta format are not
    /// captured, so RestoreState leaves them as they are.
    /// </summary>
    internal void SaveState() {
        var a = new SavedState();
        a.diwm(GetMapMode());
        a.diwo(GetWindowRect());
        a.diwq(GetViewportRect());

        if (GetWorldTransform() != null) {
            a.diws(GetWorldTransform().Clone());
        }

        if (GetPageTransform() != null) {
            a.diwu(GetPageTransform().Clone());
        }

        if (GetCombinedTransform() != null) {
            a.diwy(GetCombinedTransform().Clone());
        }

        if (GetSelectedBrush() != null) {
            a.dixa((DisposableResource)GetSelectedBrush().GetValue());
        }

        if (GetSelectedRegion() != null) {
            a.dixc((Pen4)GetSelectedRegion().Clone());
        }

        a.dixe(GetSelectedPalette());
        a.dixg(GetSelectedBitmap());
        a.dixi(GetForegroundColor());
        a.dixk(GetBackgroundMode());
        a.dixm(GetBackgroundColor());
        a.dixo(GetPolyFillMode());
        a.dixq(GetSelectedFormat());
        a.dixs(GetCurrentPosition());
        a.dixu(GetRasterOperation());

        if (GetDefaultPen() != null) {
            a.dixw(GetDefaultPen().Clone());
        }

        a.dixy(GetClipRect());
        a.diya(GetTextJustifyCount());
        a.diyc(GetLayoutFlags());
        a.diye(GetStretchMode());
        a.diyg(GetDrawLevel());
        a.diyi(GetTextMetrics());
        a.diyk(IsTextDirty());
        savedStates.Push(a);
    }

    /// <summary>
    /// A non-negative argument is an absolute depth: the stack is popped until its count equals the
    /// argument. Example: with three saves and an argument of 1, the last two are popped and the
    /// second save is restored. A negative argument pops that many entries; -1 restores the most
    /// recent save. A depth at or above the count, or more pops than saves, leaves everything
    /// unchanged.
    /// </summary>
    internal void RestoreState(short a) {
        SavedState b = null;

        if (a >= 0) {
            if (savedStates.Count > a) {
                while (savedStates.Count > a) {
                    b = savedStates.Pop();
                }
            }
            else {
                return;
            }
        }
        else if (a < 0) {
            if (-a > savedStates.Count) {
                return;
            }

            for (; a < 0; a++) {
                b = savedStates.Pop();
            }
        }

        // Fields are assigned directly rather than through SetMapMode, so the saved world
        // transform is restored as it was and is not recomputed.
        if (b != null) {
            mapMode = b.diwl();
            worldTransform = b.diwr();
            SetWindowRect(b.diwn());
            SetViewportRect(b.diwp());
            pageTransform = b.diwt();
            combinedTransform = b.diwx();
            selectedBrush = b.diwz();
            selectedRegion = b.dixb();
            selectedPalette = b.dixd();
            selectedBitmap = b.dixf();
            foregroundColor = b.dixh();
            backgroundMode = b.dixj();
            backgroundColor = b.dixl();
            polyFillMode = b.dixn();
            selectedFormat = b.dixp();
            currentPosition = b.dixr();
            rasterOperation = b.dixt();
            defaultPen = b.dixv();
            SetClipRect(b.dixx());
            textJustifyCount = b.dixz();
            layoutFlags = b.diyb();
            stretchMode = b.diyd();
            drawLevel = b.diyf();
            SetTextMetrics(b.diyh());
            SetTextDirty(b.diyj());
        }
    }

    /// <summary>
    /// Puts the object in the first empty slot so deleted slots get reused. If no slot is empty,
    /// the object is not stored.
    /// </summary>
    internal void RegisterHandle(object a) {
        for (var b = 0; b < handleTable.Length; b++) {
            if (handleTable[b] == null) {
                handleTable[b] = a;
                return;
            }
        }
    }

    /// <summary>
    /// An index past the table throws; a ushort index can never be negative. A factory slot creates
    /// a new brush on every call, a resource slot is returned as stored, and an empty or other slot
    /// gives null.
    /// </summary>
    internal DisposableResource GetBrushHandle(ushort a) {
        DisposableResource b = null;

        if (a >= handleTable.Length) {
            throw new System.IndexOutOfRangeException(ResourceStrings2.GetString(-922804630));
        }

        object c = handleTable[a];

        if (c is BrushFactory2) {
            b = ((BrushFactory2)c).CreateBrush();
        }
        else if (c is DisposableResource) {
            b = (DisposableResource)c;
        }

        return b;
    }

    /// <summary>
    /// Only a ShapeLayout slot builds a result; any other slot, including an empty one, gives null.
    /// </summary>
    internal StoreHandle GetPenHandle(ushort a) {
        StoreHandle b = null;

        if (a >= handleTable.Length) {
            throw new System.IndexOutOfRangeException(ResourceStrings2.GetString(-922804630));
        }

        object c = handleTable[a];

        if (c is ShapeLayout) {
            b = ((ShapeLayout)c).BuildRegion();
        }

        return b;
    }

    /// <summary>
    /// The type checks run in order and the first match decides the selection. A LineFormat sets
    /// the selected region, a FontDescriptor sets the palette and a ShapeLayout sets the pen. An
    /// empty slot or an unmatched type leaves every selection unchanged.
    /// </summary>
    internal void SelectHandle(ushort a) {
        if (a >= handleTable.Length) {
            throw new System.IndexOutOfRangeException(ResourceStrings2.GetString(-922804630));
        }

        object b = handleTable[a];

        if (b is BrushFactory2) {
            SetSelectedBrush(((BrushFactory2)b).CreateBrush());

            return;
        }
        else if (b is DisposableResource) {
            SetSelectedBrush((DisposableResource)b);

            return;
        }
        else if (b is LineFormat) {
            SetSelectedRegion(((LineFormat)b).CreatePen());

            return;
        }
        else if (b is FontDescriptor) {
            SetSelectedPalette(b as FontDescriptor);

            return;
        }
        else if (b is ShapeLayout) {
            SetSelectedPen(((ShapeLayout)b).BuildRegion());
        }
    }

    /// <summary>
    /// Clears the slot so RegisterHandle can reuse it. Nothing is disposed here, and objects
    /// already selected from the slot stay selected.
    /// </summary>
    internal void DeleteHandle(ushort a) {
        if (a >= handleTable.Length) {
            throw new System.IndexOutOfRangeException(ResourceStrings2.GetString(-922804700));
        }

        handleTable[a] = null;
    }

    /// <summary>
    /// Unlike SelectHandle, this throws on an empty slot or a slot of any type other than
    /// PositionedItems.
    /// </summary>
    internal void SelectBitmapHandle(ushort a) {
        if (a >= handleTable.Length) {
            throw new System.IndexOutOfRangeException(ResourceStrings2.GetString(-922804709));
        }

        object b = handleTable[a];

        if (b is PositionedItems) {
            SetSelectedBitmap(PathData3.FromRecordSource(b as PositionedItems));
        }
        else {
            throw new System.ArgumentException(ResourceStrings2.GetString(-922804268));
        }
    }

    /// <summary>
    /// Starts from identity and appends the world, combined and page matrices in that order;
    /// changing the order changes the result.
    /// </summary>
    internal AffineMatrix8 BuildCombinedTransform() {
        var a = new AffineMatrix8();
        a.Multiply(GetWorldTransform(), MatrixOrder.Append);
        a.Multiply(GetCombinedTransform(), MatrixOrder.Append);
        a.Multiply(GetPageTransform(), MatrixOrder.Append);

        return a;
    }

    /// <summary>
    /// Builds the scale (d, e) for the mapping mode, then an offset that places the window's left
    /// and top edges on the viewport's. The metric and English modes scale the device size per unit
    /// and negate the y scale. Example, LoEnglish with device width 4: d = 4 * 25.4 / 100 = 1.016.
    /// </summary>
    internal AffineMatrix8 ComputeBaseTransform() {
        float a;
        float b;
        float c = 1f;
        float d;
        float e;
        float g = 0f;
        float h = 0f;
        // Millimetres per inch, used by the three English modes.
        const float i = 25.4f;

        switch (GetMapMode()) {
            case LineStyle4.Text:
                d = c;
                e = c;

                break;
            case LineStyle4.LoMetric:
                d = deviceWidth / 10f;
                e = -deviceHeight / 10f;

                break;
            case LineStyle4.HiMetric:
                d = deviceWidth / 100f;
                e = -deviceHeight / 100f;

                break;

            case LineStyle4.LoEnglish:
                d = deviceWidth * i / 100f;
                e = -deviceHeight * i / 100f;

                break;

            case LineStyle4.HiEnglish:
                d = deviceWidth * i / 1000f;
                e = -deviceHeight * i / 1000f;

                break;

            case LineStyle4.Twips:
                d = deviceWidth * i / 1440f;
                e = -deviceHeight * i / 1440f;

                break;

            // Scale is the viewport size over the window size on each axis, or 1 when either
            // rectangle is empty. Example: viewport width 200 over window width 100 gives d = 2.
            case LineStyle4.Isotropic:
            case LineStyle4.Anisotropic:
                a = !GetViewportRect().IsEmpty() && !GetWindowRect().IsEmpty() ? GetViewportRect().GetWidth() / (float)GetWindowRect().GetWidth() : 1f;
                d = a;
                b = !GetViewportRect().IsEmpty() && !GetWindowRect().IsEmpty() ? GetViewportRect().GetHeight() / (float)GetWindowRect().GetHeight() : 1f;

                e = b;

                break;

            // An unknown mode gets an identity matrix with no window or viewport offset.
            default:
                return new AffineMatrix8();
        }

        // Solves left * d + g = viewportLeft. Example: window left 10, viewport left 5 and d = 2
        // give g = -15.
        g = -GetWindowRect().GetLeft() * d + GetViewportRect().GetLeft();
        h = -GetWindowRect().GetTop() * e + GetViewportRect().GetTop();
        var j = new AffineMatrix8();
        j.Translate(g, h);
        j.Scale(d, e);

        return j;
    }

    /// <summary>
    /// The computed mapping replaces the world transform, discarding any world transform set
    /// earlier.
    /// </summary>
    internal void UpdateBaseTransform() {
        SetWorldTransform(ComputeBaseTransform());
    }

    /// <summary>
    /// In isotropic mode, both axes use the smaller of the two viewport/window ratio magnitudes,
    /// and each axis keeps its own sign. Only the viewport size changes, not its location. Example:
    /// window 100x50 and viewport 200x-200 give ratios 2 and -4; using 2, the new size is 200x-100.
    /// </summary>
    internal void ApplyIsotropicScale() {
        if (GetMapMode() != LineStyle4.Isotropic) {
            return;
        }

        var a = GetViewportRect();
        double b = a.GetWidth() / (float)GetWindowRect().GetWidth();
        double c = GetViewportRect().GetHeight() / (float)GetWindowRect().GetHeight();
        double d = System.Math.Min(System.Math.Abs(b), System.Math.Abs(c));
        a = GetViewportRect();
        var e = (int)System.Math.Round(GetWindowRect().GetWidth() * d * System.Math.Sign(b));
        a.SetSize(new PixelPoint(e, (int)System.Math.Round(GetWindowRect().GetHeight() * d * System.Math.Sign(c))));
        SetViewportRect(a);
    }

    public float GetDeviceWidth() {
        return deviceWidth;
    }

    public void SetDeviceWidth(float a) {
        deviceWidth = a;
    }

    public float GetDeviceHeight() {
        return deviceHeight;
    }

    public void SetDeviceHeight(float a) {
        deviceHeight = a;
    }

    public RenderSettings10 GetMetaFormat() {
        return metaFormat;
    }

    internal void SetMetaFormat(RenderSettings10 a) {
        metaFormat = a;
    }
}

internal sealed class SetMapModeRecordHandler : RectangleUnionBase {
    /// <summary>
    /// The record's owner value becomes the new map mode; SetMapMode then rebuilds the transforms.
    /// </summary>
    internal override RenderResult2 CreateOutput(ShapeRecord5 a, RenderBridge b, DeviceContext2 c) {
        var d = (StyleHolder3)a;
        c.SetMapMode(d.GetOwner());

        return RenderResult2.cdwc();
    }
}

internal sealed class DrawingReader : FrameReader {
    /// <summary>
    /// Reads a point, a 32-bit unsigned value and two floats in that order, little-endian as
    /// BinaryReader does. The result wraps the incoming key and replaces it through the ref. A
    /// short stream throws from the reader instead of returning false. The reader is not disposed,
    /// so the stream stays open.
    /// </summary>
    internal override bool TryReadFrame(ref FileCacheKey a, System.IO.Stream b) {
        var c = new System.IO.BinaryReader(b);
        var d = new SampledValueRecord(a);
        d.caaa((IntegerPoint)new IntPairReader3().ReadEntity(c));
        d.caac(c.ReadUInt32());
        d.caae(c.ReadSingle());
        d.caag(c.ReadSingle());

        a = d;

        return true;
    }
}

internal sealed class RecordListWriter : StreamHolder {
    /// <summary>
    /// Each record must begin exactly at its GetTimestamp offset; otherwise writing stops with the
    /// record's index in the message. After the body, the stream skips forward to offset +
    /// GetRevision. Example: a record at 100 with revision 40 whose body writes 32 bytes ends at
    /// 132 and is advanced 8 bytes to 140. A body that overruns is not cut back, so the next
    /// record's offset check throws.
    /// </summary>
    protected override void WriteItem(DocumentFile a) {
        var b = a as EmfDocument;

        if (b != null) {
            var c = new System.IO.BinaryWriter(GetStream());

            for (var g = 0; g < b.GetState().Count; g++) {
                var d = (FileCacheKey)b.GetState()[g];

                // The handler is looked up by the record's GetBounds value; an unknown value is
                // treated as corrupt data.
                var e = RecordHandlerRegistry.GetHandler(d.GetBounds());

                if (e != null) {
                    if (d.GetTimestamp() != c.BaseStream.Position) {
                        throw new System.Exception(ResourceStrings2.GetString(-922806130) + g.ToString());
                    }

                    e.WriteBody(d, c);

                    var f = (int)(d.GetTimestamp() + d.GetRevision() - c.BaseStream.Position);
                    if (f > 0) {
                        c.BaseStream.Seek(f, System.IO.SeekOrigin.Current);
                    }
                }
                else {
                    throw new CorruptDataException(ResourceStrings2.GetString(-922806159) + d.GetBounds().ToString());
                }
            }
        }
        else {
            throw new CorruptDataException(ResourceStrings2.GetString(-922806189));
        }
    }
}

internal sealed class EmptyRecordWriter : ValueSerializer3 {
    /// <summary>
    /// Writes nothing, for records that have no body beyond what other writers emit.
    /// </summary>
    internal override void Write2(PacketHeader3 a, System.IO.Stream b) {
    }
}

internal sealed class SaveDcRecord : ValueBase3 {
    internal SaveDcRecord() {
        // Tags the record with the SaveDc record type; it carries no other data.
        SetBounds(EmfRecordType.EmfSaveDc);
    }
}

internal sealed class MetaHeaderWriter : EntityWriterBase {
    /// <summary>
    /// Writes the header fields in a fixed order. The extension is forced to 16 bits and the color
    /// mode to 32 bits; the other field widths follow their getters' return types.
    /// </summary>
    internal override void WriteTo(System.IO.BinaryWriter a, ShallowCloneable b) {
        var c = (RasterHeader)b;
        a.Write(c.GetRevision());
        a.Write(c.GetWidth());
        a.Write(c.GetHeight());
        a.Write(c.GetFormat());
        a.Write((ushort)c.GetExtension());
        a.Write((uint)c.GetColorMode());
        a.Write(c.GetDataSize());
        a.Write(c.GetBitDepth());
        a.Write(c.GetPlaneCount());
        a.Write(c.GetFlags());
        a.Write(c.GetChecksum());
    }
}

internal sealed class SpacingCalculator {
    /// <summary>
    /// A nonzero stored stride is returned as is. Otherwise the result is the spread of strides
    /// over the 'X' glyph's grid entries, divided by 10 with integer division. Example: strides 30,
    /// 120 and 75 give (120 - 30) / 10 = 9. An empty grid gives 0.
    /// </summary>
    public static int GetXSpacing(TextLayout5 a) {
        var b = a.GetStride();

        if (b != 0) {
            return b;
        }

        var c = new GlyphMapper(a, false);
        int d = c.GetGlyphIndex('X');
        // The cast throws if the glyph map holds another type at that index.
        var e = (OutlineTracer)c.BuildGlyphMap()[d];
        var f = false;
        var g = 0;

        foreach (var h in e.GetGrid()) {
            var i = h.GetStride();

            // The first entry sets both the maximum and the minimum, so a single entry yields 0.
            if (!f) {
                g = i;
                b = i;

                f = true;

                continue;
            }

            if (i > g) {
                g = i;
            }

            if (i < b) {
                b = i;
            }
        }

        b = (g - b) / 10;

        return b;
    }

    /// <summary>
    /// Same calculation as GetXSpacing, but it starts from the stored depth and measures the
    /// lowercase 'x' glyph; grid entries are still compared by stride.
    /// </summary>
    public static int GetLowerXSpacing(TextLayout5 a) {
        var b = a.GetDepth();

        if (b != 0) {
            return b;
        }

        var c = new GlyphMapper(a, false);
        int d = c.GetGlyphIndex('x');
        var e = (OutlineTracer)c.BuildGlyphMap()[d];
        var f = false;
        var g = 0;

        foreach (var h in e.GetGrid()) {
            var i = h.GetStride();

            if (!f) {
                g = i;
                b = i;

                f = true;

                continue;
            }

            if (i > g) {
                g = i;
            }

            if (i < b) {
                b = i;
            }
        }

        b = (g - b) / 10;

        return b;
    }
}
