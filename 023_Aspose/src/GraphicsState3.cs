/*
 * Keeps the drawing state used while records are played onto a target surface: ids of the current
 * pen, brush, font, image and pattern, with GDI+ objects built from those ids on demand, plus
 * colours, positions, map mode, viewport, window, clip settings and the page and world transforms.
 * Ids resolve either to stock objects from CreateStockObject or to records in the object table.
 * Some settings are not held here but read and written through the shared GraphicsContext.
 * SaveState pushes a snapshot onto a stack and RestoreState pops back to an absolute or relative
 * depth. Changes to the page or world transform, or to the context regions, raise matrixDirty.
 */
using System;
using System.Drawing;

internal sealed class GraphicsState3
{
    /// <summary>
    /// The region, rectangle, matrix, transform and font source accessors further down call this
    /// context and keep no copy in this class.
    /// </summary>
    private GraphicsContext context;

    /// <summary>
    /// Stays null until SetTarget is called; GetTarget throws while it is null.
    /// </summary>
    private object target;

    protected global::System.Drawing.Size pageSize;

    protected global::System.Drawing.Size deviceSize;

    /// <summary>
    /// Within this class these are read only by ApplyMapMode, as the multipliers for the metric and
    /// English modes.
    /// </summary>
    protected float scaleX;

    protected float scaleY;

    private global::System.Drawing.Drawing2D.GraphicsPath path;

    private global::System.Drawing.Drawing2D.GraphicsPath outlinePath;

    private Region clipRegion;

    private ObjectTable objectTable;

    /// <summary>
    /// Each Set*Id for these ids clears the matching cached object, so the next Get* call rebuilds
    /// it from the new id.
    /// </summary>
    private uint imageId;

    private uint patternId;

    private uint penId;

    private uint fontId;

    /// <summary>
    /// Cached objects built from the ids above; null means not built yet.
    /// </summary>
    private ImageObject image;

    private object pattern;

    private global::System.Drawing.Brush brush;

    private global::System.Drawing.Pen pen;

    private global::System.Drawing.Font font;

    private Point position;

    private Point lastPosition;

    private int mapModeX;

    private int mapModeY;

    private uint textAlign;

    private PathObject clipState;

    private MatrixObject matrixState;

    private ClipObject clipMode;

    private Rectangle viewport;

    private Rectangle window;

    private uint backgroundMode;

    private TextAlignment textAlignState;

    private ClipState textState;

    private Point currentPoint;

    private ImageHeader4 patternState;

    private RegionObject regionState;

    private FontObject fontState;

    private ObjectResolver resolver;

    /// <summary>
    /// Record playback clears this when it starts and sets it when it stops on a GetDC record or on
    /// a failing record in a dual-format source.
    /// </summary>
    public bool isDirty;

    /// <summary>
    /// Raised by SetWorldTransform, SetPageTransform, SetClipRegionInContext and
    /// SetRegionInContext; nothing in this class clears it.
    /// </summary>
    internal bool matrixDirty;

    private Bitmap bitmap;

    /// <summary>
    /// Replaced as a whole by SetWorldTransform, including through ApplyMapMode, and read only as a
    /// clone.
    /// </summary>
    private global::System.Drawing.Drawing2D.Matrix worldTransform = new global::System.Drawing.Drawing2D.Matrix();

    private global::System.Drawing.Drawing2D.Matrix pageTransform = new global::System.Drawing.Drawing2D.Matrix();

    /// <summary>
    /// Its count is the depth that RestoreState's index is measured against.
    /// </summary>
    private global::System.Collections.Generic.Stack<GraphicsStateSnapshot> states = new global::System.Collections.Generic.Stack<GraphicsStateSnapshot>();

    private global::System.Drawing.Color backColor = global::System.Drawing.Color.White;

    private global::System.Drawing.Color textColor = global::System.Drawing.Color.Black;

    private uint brushId = 2147483653u;

    private float miterLimit = 10f;

    private Payload rasterOperation = Payload.R2_COPYPEN;

    private MapMode mapMode = MapMode.MM_TEXT;

    /// <summary>
    /// The resolver is built right away, so GetResolver returns non-null unless SetResolver later
    /// stores null.
    /// </summary>
    public GraphicsState3(GraphicsContext context)
    {
        this.context = context;
        resolver = new ObjectResolver(this, context);
    }

    /// <summary>
    /// Rejecting null means GetTarget's null check can only fire before the first successful call.
    /// </summary>
    public void SetTarget(object value)
    {
        if (value == null)
        {
            throw new ArgumentNullException(ResourceCache.Lookup(596780347));
        }
        target = value;
    }

    /// <summary>
    /// Throws InvalidOperationException before SetTarget, and the cast throws InvalidCastException
    /// when the stored target is not a TSurface.
    /// </summary>
    public TSurface GetTarget<TSurface>()
    {
        if (target == null)
        {
            throw new InvalidOperationException();
        }
        return (TSurface)target;
    }

    /// <summary>
    /// A Graphics target reports its own transform; any other target falls back to the
    /// page-then-world product from GetCombinedTransform.
    /// </summary>
    public global::System.Drawing.Drawing2D.Matrix GetDeviceTransform()
    {
        if (target is Graphics)
        {
            return GetTarget<Graphics>().Transform;
        }
        return GetCombinedTransform();
    }

    public uint GetImageId()
    {
        return imageId;
    }

    public void SetImageId(uint value)
    {
        imageId = value;
        image = null;
    }

    public uint GetPatternId()
    {
        return patternId;
    }

    public void SetPatternId(uint value)
    {
        patternId = value;
        pattern = null;
    }

    public uint GetBrushId()
    {
        return brushId;
    }

    public void SetBrushId(uint value)
    {
        brushId = value;
        brush = null;
    }

    public uint GetPenId()
    {
        return penId;
    }

    public void SetPenId(uint value)
    {
        penId = value;
        pen = null;
    }

    public uint GetFontId()
    {
        return fontId;
    }

    public void SetFontId(uint value)
    {
        fontId = value;
        font = null;
    }

    /// <summary>
    /// Resolves lazily in three steps. Id zero gives a fixed stock pen, and an id defined in
    /// StockObject gives that stock object. Any other id is looked up in the object table, where
    /// only a PenRecord or PenFactory is accepted and anything else raises ArgumentException with
    /// the record appended. The result stays cached until SetPenId or SetPen.
    /// </summary>
    public global::System.Drawing.Pen GetPen()
    {
        if (pen == null)
        {
            if (GetPenId() == 0)
            {
                pen = (global::System.Drawing.Pen)CreateStockObject(StockObject.m);
            }
            else if (global::System.Enum.IsDefined(typeof(StockObject), GetPenId()))
            {
                // If the stock object is not a Pen, the as-cast yields null, the cache stays empty
                // and the lookup runs again on the next call.
                pen = CreateStockObject((StockObject)GetPenId()) as global::System.Drawing.Pen;
            }
            else
            {
                Record record = GetObjectTable().ibo(GetPenId());
                if (record is PenRecord)
                {
                    pen = ((PenRecord)(object)record).cAiFd(this);
                }
                else if (record is PenFactory)
                {
                    pen = ((PenFactory)(object)record).cAiFd(this);
                }
                else
                {
                    throw new ArgumentException(ResourceCache.Lookup(596780334) + record);
                }
            }
        }
        return pen;
    }

    public void SetPen(global::System.Drawing.Pen value)
    {
        pen = value;
    }

    /// <summary>
    /// Resolves the same way as GetPen: a BrushRecord builds its own brush, and a FormatInfo record
    /// becomes a texture brush over an image.
    /// </summary>
    public global::System.Drawing.Brush GetBrush()
    {
        if (brush == null)
        {
            if (GetBrushId() == 0)
            {
                brush = (global::System.Drawing.Brush)CreateStockObject(StockObject.n);
            }
            else if (global::System.Enum.IsDefined(typeof(StockObject), GetBrushId()))
            {
                brush = CreateStockObject((StockObject)GetBrushId()) as global::System.Drawing.Brush;
            }
            else
            {
                Record record = GetObjectTable().ibo(GetBrushId());
                if (record is BrushRecord)
                {
                    brush = ((BrushRecord)(object)record).d(this);
                }
                else if (record is FormatInfo)
                {
                    // The texture comes from FormatInfo applied to the current GetImage result, so
                    // the picture depends on the image id at the moment the brush is first built.
                    global::System.Drawing.TextureBrush textureBrush = new global::System.Drawing.TextureBrush((Image)((FormatInfo)(object)record).obh(GetImage()));
                    // The inverse of the page-then-world transform as it stands now is multiplied
                    // into the texture. Because the brush is cached, later transform changes do
                    // not reach it until the brush id is set again.
                    global::System.Drawing.Drawing2D.Matrix matrix = GetCombinedTransform().Clone();
                    matrix.Invert();
                    textureBrush.MultiplyTransform(matrix);
                    brush = textureBrush;
                }
                else
                {
                    ArgumentException ex = new ArgumentException(ResourceCache.Lookup(596780302) + record);
                    throw ex;
                }
            }
        }
        return brush;
    }

    public void SetBrush(global::System.Drawing.Brush value)
    {
        brush = value;
    }

    /// <summary>
    /// Same resolution as GetPen, accepting DecodedRecord or FontFactory records; id zero gives a
    /// fixed stock font.
    /// </summary>
    public global::System.Drawing.Font GetFont()
    {
        if (font == null)
        {
            if (GetFontId() == 0)
            {
                font = (global::System.Drawing.Font)CreateStockObject(StockObject.K);
            }
            else if (global::System.Enum.IsDefined(typeof(StockObject), GetFontId()))
            {
                font = CreateStockObject((StockObject)GetFontId()) as global::System.Drawing.Font;
            }
            else
            {
                Record record = GetObjectTable().ibo(GetFontId());
                if (record is DecodedRecord)
                {
                    font = ((DecodedRecord)(object)record).MAiFd(this);
                }
                else if (record is FontFactory)
                {
                    font = ((FontFactory)(object)record).MAiFd(this);
                }
                else
                {
                    ArgumentException ex = new ArgumentException(ResourceCache.Lookup(596780396) + record);
                    throw ex;
                }
            }
        }
        return font;
    }

    public void SetFont(global::System.Drawing.Font value)
    {
        font = value;
    }

    /// <summary>
    /// Id zero returns null without a lookup. A missing table entry also returns null and leaves
    /// the cache empty, so the lookup repeats on the next call. Only ColorData records are
    /// accepted.
    /// </summary>
    public ImageObject GetImage()
    {
        if (image == null && GetImageId() != 0)
        {
            Record record = GetObjectTable().ibo(GetImageId());
            if (record == null)
            {
                return null;
            }
            if (record is ColorData)
            {
                image = ImageObject.d((ColorData)(object)record);
            }
            else
            {
                ArgumentException ex = new ArgumentException(ResourceCache.Lookup(596780365) + record);
                throw ex;
            }
        }
        return image;
    }

    public void SetImage(ImageObject value)
    {
        image = value;
    }

    /// <summary>
    /// Same rules as GetImage, accepting PatternRecord or PatternFactory records.
    /// </summary>
    public object GetPattern()
    {
        if (pattern == null && GetPatternId() != 0)
        {
            Record record = GetObjectTable().ibo(GetPatternId());
            if (record == null)
            {
                return null;
            }
            if (record is PatternRecord)
            {
                pattern = ((PatternRecord)(object)record).d(this);
            }
            else if (record is PatternFactory)
            {
                pattern = ((PatternFactory)(object)record).d(this);
            }
            else
            {
                ArgumentException ex = new ArgumentException(ResourceCache.Lookup(596780201) + record);
                throw ex;
            }
        }
        return pattern;
    }

    public void SetPattern(object value)
    {
        pattern = value;
    }

    public global::System.Drawing.Drawing2D.GraphicsPath GetPath()
    {
        return path;
    }

    public void SetPath(global::System.Drawing.Drawing2D.GraphicsPath value)
    {
        path = value;
    }

    public bool HasPath()
    {
        return path != null;
    }

    public global::System.Drawing.Drawing2D.GraphicsPath GetOutlinePath()
    {
        return outlinePath;
    }

    public void SetOutlinePath(global::System.Drawing.Drawing2D.GraphicsPath value)
    {
        outlinePath = value;
    }

    public Region GetClipRegion()
    {
        return clipRegion;
    }

    public void SetClipRegion(Region value)
    {
        clipRegion = value;
    }

    /// <summary>
    /// There is no null guard on the table. Resolving a non-stock id and calling SaveState both
    /// dereference it, so a table must be set before either happens.
    /// </summary>
    public ObjectTable GetObjectTable()
    {
        return objectTable;
    }

    public void SetObjectTable(ObjectTable value)
    {
        objectTable = value;
    }

    public global::System.Drawing.Color GetBackColor()
    {
        return backColor;
    }

    public void SetBackColor(global::System.Drawing.Color value)
    {
        backColor = value;
    }

    public global::System.Drawing.Color GetTextColor()
    {
        return textColor;
    }

    public void SetTextColor(global::System.Drawing.Color value)
    {
        textColor = value;
    }

    public Point GetPosition()
    {
        return position;
    }

    public void SetPosition(Point value)
    {
        position = value;
    }

    public Point GetLastPosition()
    {
        return lastPosition;
    }

    public void SetLastPosition(Point value)
    {
        lastPosition = value;
    }

    public int GetMapModeX()
    {
        return mapModeX;
    }

    public void SetMapModeX(int value)
    {
        mapModeX = value;
    }

    public int GetMapModeY()
    {
        return mapModeY;
    }

    public void SetMapModeY(int value)
    {
        mapModeY = value;
    }

    public uint GetTextAlign()
    {
        return textAlign;
    }

    public void SetTextAlign(uint value)
    {
        textAlign = value;
    }

    public PathObject GetClipState()
    {
        return clipState;
    }

    public void SetClipState(PathObject value)
    {
        clipState = value;
    }

    public float GetMiterLimit()
    {
        return miterLimit;
    }

    public void SetMiterLimit(float value)
    {
        miterLimit = value;
    }

    public MatrixObject GetMatrixState()
    {
        return matrixState;
    }

    public void SetMatrixState(MatrixObject value)
    {
        matrixState = value;
    }

    public Payload GetRasterOperation()
    {
        return rasterOperation;
    }

    public void SetRasterOperation(Payload value)
    {
        rasterOperation = value;
    }

    public ClipObject GetClipMode()
    {
        return clipMode;
    }

    public void SetClipMode(ClipObject value)
    {
        clipMode = value;
    }

    public Rectangle GetViewport()
    {
        return viewport;
    }

    public void SetViewport(Rectangle value)
    {
        viewport = value;
    }

    public Rectangle GetWindow()
    {
        return window;
    }

    public void SetWindow(Rectangle value)
    {
        window = value;
    }

    public uint GetBackgroundMode()
    {
        return backgroundMode;
    }

    public void SetBackgroundMode(uint value)
    {
        backgroundMode = value;
    }

    public MapMode GetMapMode()
    {
        return mapMode;
    }

    public void SetMapMode(MapMode value)
    {
        mapMode = value;
    }

    public TextAlignment GetTextAlignState()
    {
        return textAlignState;
    }

    public void SetTextAlignState(TextAlignment value)
    {
        textAlignState = value;
    }

    public ClipState GetTextState()
    {
        return textState;
    }

    public void SetTextState(ClipState value)
    {
        textState = value;
    }

    public Point GetCurrentPoint()
    {
        return currentPoint;
    }

    public void SetCurrentPoint(Point value)
    {
        currentPoint = value;
    }

    public ImageHeader4 GetPatternState()
    {
        return patternState;
    }

    public void SetPatternState(ImageHeader4 value)
    {
        patternState = value;
    }

    public RegionObject GetRegionState()
    {
        return regionState;
    }

    public void SetRegionState(RegionObject value)
    {
        regionState = value;
    }

    public FontObject GetFontState()
    {
        return fontState;
    }

    public void SetFontState(FontObject value)
    {
        fontState = value;
    }

    public Bitmap GetBitmap()
    {
        return bitmap;
    }

    public void SetBitmap(Bitmap value)
    {
        bitmap = value;
        // Forwards the new bitmap to the resolver when one is present.
        if (resolver != null)
        {
            resolver.d(bitmap);
        }
    }

    public ObjectResolver GetResolver()
    {
        return resolver;
    }

    public void SetResolver(ObjectResolver value)
    {
        resolver = value;
    }

    /// <summary>
    /// Returns a clone, so editing the result leaves the stored world transform unchanged and does
    /// not raise matrixDirty.
    /// </summary>
    internal global::System.Drawing.Drawing2D.Matrix GetWorldTransformCopy()
    {
        return worldTransform.Clone();
    }

    /// <summary>
    /// Stores the caller's matrix itself, not a copy.
    /// </summary>
    internal void SetWorldTransform(global::System.Drawing.Drawing2D.Matrix value)
    {
        worldTransform = value;
        matrixDirty = true;
    }

    public float GetScaleX()
    {
        return scaleX;
    }

    public void SetScaleX(float value)
    {
        scaleX = value;
    }

    public float GetScaleY()
    {
        return scaleY;
    }

    public void SetScaleY(float value)
    {
        scaleY = value;
    }

    public global::System.Drawing.Size GetPageSize()
    {
        return pageSize;
    }

    public void SetPageSize(global::System.Drawing.Size value)
    {
        pageSize = value;
    }

    public global::System.Drawing.Size GetDeviceSize()
    {
        return deviceSize;
    }

    public void SetDeviceSize(global::System.Drawing.Size value)
    {
        deviceSize = value;
    }

    internal Region GetClipRegionFromContext()
    {
        return context.imi();
    }

    /// <summary>
    /// Of the context setters, only this one and SetRegionInContext raise matrixDirty; the
    /// rectangle, matrix, transform and font source setters do not.
    /// </summary>
    internal void SetClipRegionInContext(Region value)
    {
        context.v(value);
        matrixDirty = true;
    }

    public Region GetRegionFromContext()
    {
        return context.imf();
    }

    public void SetRegionInContext(Region value)
    {
        context.d(value);
        matrixDirty = true;
    }

    public Rectangle GetRectangleFromContext()
    {
        return context.img();
    }

    public void SetRectangleInContext(Rectangle value)
    {
        context.d(value);
    }

    public global::System.Drawing.Drawing2D.Matrix GetMatrixFromContext()
    {
        return context.imh();
    }

    public void SetMatrixInContext(global::System.Drawing.Drawing2D.Matrix value)
    {
        context.d(value);
    }

    /// <summary>
    /// Returns the live matrix, so edits made through it bypass SetPageTransform and do not raise
    /// matrixDirty.
    /// </summary>
    public global::System.Drawing.Drawing2D.Matrix GetPageTransform()
    {
        return pageTransform;
    }

    public void SetPageTransform(global::System.Drawing.Drawing2D.Matrix value)
    {
        pageTransform = value;
        matrixDirty = true;
    }

    public global::System.Drawing.Drawing2D.Matrix GetContextTransform()
    {
        return context.v();
    }

    public void SetContextTransform(global::System.Drawing.Drawing2D.Matrix value)
    {
        context.v(value);
    }

    public FontSource GetFontSource()
    {
        return context.d();
    }

    public void SetFontSource(FontSource value)
    {
        context.d(value);
    }

    /// <summary>
    /// Starts from identity and appends the page transform, then the world transform, so a GDI+
    /// point is mapped by the page transform first. Example: a page scale of 2 with a world
    /// translation of (5,0) sends (1,1) to (2,2) and then to (7,2). Each call returns a new matrix.
    /// </summary>
    public global::System.Drawing.Drawing2D.Matrix GetCombinedTransform()
    {
        global::System.Drawing.Drawing2D.Matrix matrix = new global::System.Drawing.Drawing2D.Matrix();
        matrix.Multiply(GetPageTransform(), global::System.Drawing.Drawing2D.MatrixOrder.Append);
        matrix.Multiply(GetWorldTransformCopy(), global::System.Drawing.Drawing2D.MatrixOrder.Append);
        return matrix;
    }

    public int GetStateDepth()
    {
        return states.Count;
    }

    /// <summary>
    /// The switch index is the id minus 0x80000000, computed with int wraparound. For example,
    /// 0x80000004 casts to int.MinValue + 4, and subtracting int.MinValue leaves 4, a black solid
    /// brush. Ids below 0x80000000 give a negative index in the default unchecked context and reach
    /// default, which returns null. Indexes 5, 8, 9, 15 and anything above 19 also return null.
    /// Every other index builds a new object on each call, except 18 and 19.
    /// </summary>
    public object CreateStockObject(StockObject stockObject)
    {
        switch ((int)(uint)stockObject - int.MinValue)
        {
            case 0:
                return new SolidBrush(Color.White);
            case 1:
                return new SolidBrush(Color.FromArgb(255, 192, 192, 192));
            case 2:
                return new SolidBrush(Color.FromArgb(255, 128, 128, 128));
            case 3:
                return new SolidBrush(Color.FromArgb(255, 64, 64, 64));
            case 4:
                return new SolidBrush(Color.Black);
            case 5:
                return null;
            case 6:
                {
                    // Pen width is 2 divided by the sum of the absolute horizontal and vertical
                    // scale entries, so the line stays near one unit wide after transforming. With
                    // both scales at 2, width is 2/(2+2) = 0.5, which the transform scales back to
                    // about 1.
                    global::System.Drawing.Drawing2D.Matrix matrix = GetCombinedTransform();
                    float num = Math.Abs(matrix.Elements[0]);
                    float num2 = Math.Abs(matrix.Elements[3]);
                    float width = 2f / (num + num2);
                    global::System.Drawing.Pen result4 = new global::System.Drawing.Pen(global::System.Drawing.Color.White, width);
                    return result4;
                }
            case 7:
                {
                    global::System.Drawing.Drawing2D.Matrix matrix2 = GetCombinedTransform();
                    float num3 = Math.Abs(matrix2.Elements[0]);
                    float num4 = Math.Abs(matrix2.Elements[3]);
                    float width2 = 2f / (num3 + num4);
                    global::System.Drawing.Pen result3 = new global::System.Drawing.Pen(global::System.Drawing.Color.Black, width2);
                    return result3;
                }
            case 8:
                return null;
            case 10:
            case 11:
            case 12:
            case 14:
            case 16:
            case 17:
                // These font indexes share a 12-point regular font in the system default family;
                // index 13 alone is bold.
                return FontFactory2.d(SystemFonts.DefaultFont.Name, 12f, FontStyle.Regular);
            case 13:
                return FontFactory2.d(SystemFonts.DefaultFont.Name, 12f, FontStyle.Bold);
            // Indexes 18 and 19 return the current brush and pen, not new objects. When the current
            // one is itself index 18 or 19, the default white brush or black pen is returned, since
            // the getter would come back here.
            case 18:
                return GetBrushId() == 0x80000012u ? CreateStockObject(unchecked((StockObject)0x80000000u)) : GetBrush();
            case 19:
                return GetPenId() == 0x80000013u ? CreateStockObject(unchecked((StockObject)0x80000007u)) : GetPen();
            default:
                return null;
        }
    }

    /// <summary>
    /// Builds a fresh world transform from the map mode and replaces the current one through
    /// SetWorldTransform, which raises matrixDirty. An unrecognised mode returns before anything
    /// changes.
    /// </summary>
    internal void ApplyMapMode()
    {
        Rectangle rectangle;
        float translateX = 0f;
        float translateY = 0f;
        float millimetersPerInch = 25.4f;
        float sx;
        float sy;
        switch (GetMapMode())
        {
            case MapMode.MM_TEXT:
                sx = (sy = 1f);
                break;
            // Metric and English modes divide the scale factors by the mode's unit count and
            // negate the y factor, which flips the vertical axis. With scaleX 10, MM_LOMETRIC
            // gives sx 1 and MM_HIMETRIC gives sx 0.1.
            case MapMode.MM_LOMETRIC:
                sx = GetScaleX() / 10f;
                sy = -GetScaleY() / 10f;
                break;
            case MapMode.MM_HIMETRIC:
                sx = GetScaleX() / 100f;
                sy = -GetScaleY() / 100f;
                break;
            case MapMode.MM_LOENGLISH:
                // English modes multiply by 25.4 before dividing: with scaleX 10, MM_LOENGLISH
                // gives sx 2.54 and MM_TWIPS gives about 0.176.
                sx = GetScaleX() * millimetersPerInch / 100f;
                sy = -GetScaleY() * millimetersPerInch / 100f;
                break;
            case MapMode.MM_HIENGLISH:
                sx = GetScaleX() * millimetersPerInch / 1000f;
                sy = -GetScaleY() * millimetersPerInch / 1000f;
                break;
            case MapMode.MM_TWIPS:
                sx = GetScaleX() * millimetersPerInch / 1440f;
                sy = -GetScaleY() * millimetersPerInch / 1440f;
                break;
            // Both modes use the viewport-to-window size ratio per axis, so isotropic is handled
            // exactly like anisotropic. When either rectangle has every field zero
            // (Rectangle.IsEmpty), both scales stay 1.
            case MapMode.MM_ISOTROPIC:
            case MapMode.MM_ANISOTROPIC:
                {
                    Rectangle viewportRect = GetViewport();
                    Rectangle windowRect = GetWindow();
                    if (!viewportRect.IsEmpty && !windowRect.IsEmpty)
                    {
                        sx = (float)viewportRect.Width / windowRect.Width;
                        sy = (float)viewportRect.Height / windowRect.Height;
                    }
                    else
                    {
                        sx = 1f;
                        sy = 1f;
                    }
                    break;
                }
            default:
                return;
        }
        // The translation moves the window origin onto the viewport origin, and it applies in
        // every mode, MM_TEXT included. Example: window at (10,20), viewport at (0,0) and scale 2
        // give a translation of (-20,-40).
        rectangle = GetWindow();
        float offsetX = -rectangle.X * sx;
        rectangle = GetViewport();
        translateX = offsetX + rectangle.X;
        rectangle = GetWindow();
        float offsetY = -rectangle.Y * sy;
        rectangle = GetViewport();
        translateY = offsetY + rectangle.Y;
        global::System.Drawing.Drawing2D.Matrix matrix = new global::System.Drawing.Drawing2D.Matrix();
        // Translate and then Scale both prepend by default, so a point is scaled first and
        // translated second. In the example above, (10,20) scales to (20,40) and then moves to
        // (0,0).
        matrix.Translate(translateX, translateY);
        matrix.Scale(sx, sy);
        SetWorldTransform(matrix);
    }

    /// <summary>
    /// Builds a brush for any id without touching the cached brush or the current brush id. Unlike
    /// GetBrush, it has no zero-id case, puts no inverse transform on the texture, and returns null
    /// instead of throwing when the record is not matched.
    /// </summary>
    public global::System.Drawing.Brush GetBrushForObject(uint objectId)
    {
        global::System.Drawing.Brush result = null;
        if (global::System.Enum.IsDefined(typeof(StockObject), objectId))
        {
            result = (global::System.Drawing.Brush)CreateStockObject((StockObject)objectId);
        }
        else
        {
            Record record = GetObjectTable().ibo(objectId);
            if (record is BrushRecord)
            {
                result = ((BrushRecord)(object)record).d(this);
            }
            else if (record is FormatInfo)
            {
                result = new global::System.Drawing.TextureBrush((Image)((FormatInfo)(object)record).obh(GetImage()));
            }
        }
        return result;
    }

    /// <summary>
    /// Pushes one snapshot holding the state fields, the ids and the objects those ids resolve to.
    /// The pen, brush, font, image and pattern getters run here, so saving forces those objects to
    /// be built and can throw the same ArgumentException they do.
    /// </summary>
    public void SaveState()
    {
        GraphicsStateSnapshot snapshot = new GraphicsStateSnapshot();
        snapshot.d(GetTextState());
        snapshot.d(GetBackColor());
        snapshot.d(GetMatrixState());
        snapshot.d(GetMapModeX());
        snapshot.v(GetMapModeY());
        snapshot.v(GetCurrentPoint());
        snapshot.d(GetPatternState());
        // The context region and page transform are cloned, so later edits to the live objects do
        // not reach the snapshot; the clip region, outline path and other objects are stored by
        // reference.
        snapshot.d(GetRegionFromContext().Clone());
        snapshot.d(GetRectangleFromContext());
        snapshot.v(GetClipRegion());
        snapshot.b(GetBackgroundMode());
        snapshot.d(GetRegionState());
        snapshot.d(GetTextAlignState());
        snapshot.d(GetMapMode());
        snapshot.d(GetMiterLimit());
        snapshot.d(GetClipState());
        snapshot.d(GetPosition());
        snapshot.d(GetRasterOperation());
        snapshot.n(GetPatternId());
        snapshot.t(GetImageId());
        snapshot.d(GetPenId());
        snapshot.v(GetBrushId());
        snapshot.c(GetFontId());
        snapshot.d(GetPen());
        snapshot.d(GetBrush());
        snapshot.d(GetFont());
        snapshot.d(GetImage());
        snapshot.d(GetPattern());
        snapshot.d(GetOutlinePath());
        snapshot.d(GetClipMode());
        snapshot.B(GetTextAlign());
        snapshot.v(GetTextColor());
        snapshot.d(GetFontState());
        snapshot.v(GetViewport());
        snapshot.c(GetWindow());
        snapshot.d(GetPageTransform().Clone());
        // RestoreState later compares pen and brush records against this saved table.
        snapshot.d(GetObjectTable().d());
        snapshot.d(GetResolver());
        states.Push(snapshot);
    }

    /// <summary>
    /// A non-negative index is an absolute depth: snapshots are popped until exactly index remain,
    /// and the last one popped is applied. With three saved, index 1 pops two and restores the
    /// second save. An index at or above the depth throws. A negative index pops that many from the
    /// top and stops early if the stack empties: -1 restores the latest save, and with two saved,
    /// -5 restores the first. If nothing is popped, no field changes.
    /// </summary>
    public void RestoreState(int index)
    {
        GraphicsStateSnapshot snapshot = null;
        if (index >= 0)
        {
            if (GetStateDepth() > index)
            {
                while (GetStateDepth() > index)
                {
                    snapshot = states.Pop();
                }
            }
            else
            {
                throw new ArgumentException(ResourceCache.Lookup(596780273));
            }
        }
        else if (index < 0)
        {
            while (index < 0 && GetStateDepth() > 0)
            {
                snapshot = states.Pop();
                index++;
            }
        }
        if (snapshot != null)
        {
            SetTextState(snapshot.nnl());
            SetBackColor(snapshot.nnb());
            SetMatrixState(snapshot.nng());
            SetMapModeX(snapshot.nnd());
            SetMapModeY(snapshot.nnt());
            SetCurrentPoint(snapshot.nnv());
            SetPatternState(snapshot.nnm());
            // The saved region is cloned again before it goes to the context, and this call raises
            // matrixDirty.
            SetRegionInContext(snapshot.nmy().Clone());
            SetClipRegion(snapshot.nnr());
            SetBackgroundMode(snapshot.b());
            SetRegionState(snapshot.nnn());
            SetTextAlignState(snapshot.nnk());
            SetMapMode(snapshot.nnj());
            SetMiterLimit(snapshot.nnf());
            SetClipState(snapshot.nne());
            SetPosition(snapshot.nnc());
            SetRasterOperation(snapshot.nnh());
            // A stock or zero id is always restored. Any other pen or brush is restored only when
            // the saved table and the current table hold an equal record under the saved id, so an
            // id whose object has since changed or gone is not revived.
            Record currentPen = GetObjectTable().ibo(snapshot.nms());
            Record savedPen = snapshot.nnp().ibo(snapshot.nms());
            if ((savedPen != null && savedPen.Equals(currentPen)) || snapshot.nms() == 0 || global::System.Enum.IsDefined(typeof(StockObject), snapshot.nms()))
            {
                SetPenId(snapshot.nms());
                SetPen(snapshot.nmt());
            }
            Record currentBrush = GetObjectTable().ibo(snapshot.v());
            Record savedBrush = snapshot.nnp().ibo(snapshot.v());
            if ((savedBrush != null && savedBrush.Equals(currentBrush)) || snapshot.v() == 0 || global::System.Enum.IsDefined(typeof(StockObject), snapshot.v()))
            {
                SetBrushId(snapshot.v());
                SetBrush(snapshot.nmu());
            }
            // Each id is set before its object because Set*Id clears the cache; in the reverse
            // order the restored font, image and pattern would be discarded.
            SetPatternId(snapshot.n());
            SetImageId(snapshot.t());
            SetFontId(snapshot.c());
            SetFont(snapshot.nmv());
            SetImage(snapshot.nmw());
            SetPattern(snapshot.nmx());
            SetOutlinePath(snapshot.d());
            SetClipMode(snapshot.nni());
            SetTextAlign(snapshot.B());
            SetTextColor(snapshot.nns());
            SetFontState(snapshot.nno());
            SetViewport(snapshot.nnu());
            SetWindow(snapshot.nnw());
            // Restoring the page transform also raises matrixDirty. The saved resolver reference
            // is put back as it was.
            SetPageTransform(snapshot.nna().Clone());
            SetResolver(snapshot.nnq());
        }
    }
}
