/*
 * Holds the current drawing state of a playback device: the selected pen, brush, font, clip and
 * auxiliary object, colors, modes, mapping parameters and transforms, plus a stack of saved
 * frames. Each selected object is kept both as a handle index and as a lazily built object. An
 * index setter drops the cached object, and the matching getter rebuilds it on next access: from a
 * stock object when the index is zero or a defined ErrorCode2 value, and otherwise from the
 * HandleTable entry at that index. Clips, device bounds and the device and page transforms are not
 * stored here but forwarded to the RenderBackend given to the constructor. UpdateMappingTransform
 * derives the mapping matrix from the map mode, scale, window and viewport, and
 * GetCombinedTransform applies it after the world transform. Save pushes a snapshot of most of the
 * state, and Restore pops frames down to a depth and writes back the last one popped.
 */
using Aspose.Drawing.Drawing2D;
using System;
using System.Collections.Generic;

/// <summary>
/// Defines DrawingState
/// </summary>
internal sealed class DrawingState
{
    #region Fields

    /// <summary>
    /// Receives the clip, bounds, device-transform and page-transform calls that the getters and
    /// setters below forward. It is set once in the constructor and also handed to the
    /// GraphicsContext.
    /// </summary>
    private RenderBackend backend;

    /// <summary>
    /// Untyped target surface. GetTransform treats it specially when it is an
    /// Aspose.Drawing.Graphics, and GetSurface casts it to whatever type the caller asks for.
    /// </summary>
    private object surface;

    /// <summary>
    /// Defines Display Size
    /// </summary>
    protected Aspose.Drawing.Size ViewSize;

    /// <summary>
    /// Defines core size. 
    /// </summary>
    protected Aspose.Drawing.Size ExtentSize;

    /// <summary>
    /// Scale in display unit.
    /// </summary>
    protected float ScaleX = 0;

    /// <summary>
    /// Scale in display unit.
    /// </summary>
    protected float ScaleY = 0;

    /// <summary>
    /// Current path, reported by HasPath. It is not part of a saved frame, so Restore leaves it as
    /// it is.
    /// </summary>
    private GraphicsPath path;

    /// <summary>
    /// Unlike path, this one is saved and restored with each frame.
    /// </summary>
    private GraphicsPath secondaryPath;

    private Aspose.Drawing.Region region;

    private HandleTable handleTable;

    /// <summary>
    /// This index and the pen, font, aux-object and brush indexes each pair with a cached object
    /// below. Setting an index nulls that cache, so the getter rebuilds the object from the handle
    /// table or from a stock object.
    /// </summary>
    private uint clipIndex;

    private uint auxObjectIndex;

    private uint penIndex;

    private uint fontIndex;

    /// <summary>
    /// Built by GetClip from the ClipDescriptor at clipIndex, and null until built.
    /// </summary>
    private ClipData clip;

    private object auxObject;

    private Aspose.Drawing.Brush brush;

    private Aspose.Drawing.Pen pen;

    private Aspose.Drawing.Font font;

    private Aspose.Drawing.Point position;

    private Aspose.Drawing.Point secondaryPosition;

    private int displayUnit;

    private int layer;

    private uint flags = 0;

    private FillMode2 fillMode;

    private LineJoinKind lineJoin;

    private StretchMode stretchMode;

    private Aspose.Drawing.Color backgroundColor = Aspose.Drawing.Color.White;

    private Aspose.Drawing.Color textColor = Aspose.Drawing.Color.Black;

    private Aspose.Drawing.Rectangle viewport;

    private Aspose.Drawing.Rectangle window;

    /// <summary>
    /// Rebuilt by UpdateMappingTransform. It starts as identity, so until then the combined
    /// transform equals the world transform.
    /// </summary>
    private Aspose.Drawing.Drawing2D.Matrix mappingTransform = new Aspose.Drawing.Drawing2D.Matrix();

    /// <summary>
    /// Applied before mappingTransform in GetCombinedTransform. Save stores a clone, so later
    /// in-place changes to this instance do not alter a saved frame.
    /// </summary>
    private Aspose.Drawing.Drawing2D.Matrix worldTransform = new Aspose.Drawing.Drawing2D.Matrix();

    private uint options;

    /// <summary>
    /// The default MM_TEXT gives unit scale in UpdateMappingTransform.
    /// </summary>
    private MapMode mapMode = MapMode.MM_TEXT;

    private DeviceLayout layout;

    private LineStyle lineStyle;

    private Aspose.Drawing.Point origin;

    private BrushStyle brushStyle;

    private HatchStyle hatchStyle;

    /// <summary>
    /// Frames pushed by Save and popped by Restore; its count is what GetSaveDepth reports.
    /// </summary>
    private Stack<SavedState2> savedStates = new Stack<SavedState2>();

    private ImageRef image;

    private float miterLimit = 10.0f;


    /// <summary>
    /// Starts non-zero, so GetBrush does not take the zero-index black default on first use. Which
    /// branch it takes depends on whether this value is a defined ErrorCode2 member.
    /// </summary>
    private uint brushIndex = 2147483653u;

    private Payload rasterOperation = Payload.R2_COPYPEN;

    private GraphicsContext context;

    public bool isDirty;

    /// <summary>
    /// Set by SetMappingTransform, SetWorldTransform, SetWorldClip and SetDeviceClip; this class
    /// never clears it.
    /// </summary>
    internal bool dirty;

    private Aspose.Drawing.Bitmap bitmap;
    #endregion Field

    #region Ctor

    /// <summary>
    /// Builds the GraphicsContext at once from this state and the backend, so GetContext and
    /// SetBitmap have a context from the start.
    /// </summary>
    public DrawingState(RenderBackend d)
    {
        this.backend = d;
        this.context = new GraphicsContext(this, d);
    }
    #endregion Ctor

    #region Properties

    /// <summary>
    /// Null is rejected, so GetSurface's null check can only fire before the first call here.
    /// </summary>
    public void SetSurface(object d)
    {
        if (d == null)
        {
            throw new System.ArgumentNullException(StringTable.d(2013513338));
        }
        this.surface = d;
    }

    /// <summary>
    /// Throws InvalidOperationException before SetSurface has been called, and InvalidCastException
    /// if the stored surface is not a TSurface.
    /// </summary>
    public TSurface GetSurface<TSurface>()
    {
        if (this.surface == null)
        {
            throw new System.InvalidOperationException();
        }
        return (TSurface)(this.surface);
    }


    /// <summary>
    /// For a Graphics surface the transform is read from that Graphics. For any other surface it is
    /// world followed by mapping, from GetCombinedTransform.
    /// </summary>
    public Aspose.Drawing.Drawing2D.Matrix GetTransform()
    {
        if (this.surface is Aspose.Drawing.Graphics)
        {
            
            return this.GetSurface<Aspose.Drawing.Graphics>().Transform;
        }
        else
        {
            return this.GetCombinedTransform();
        }
    }

    public uint GetClipIndex()
    {
        return this.clipIndex;
    }

    /// <summary>
    /// Dropping the cached clip forces GetClip to rebuild it from the handle table for the new
    /// index.
    /// </summary>
    public void SetClipIndex(uint d)
    {
        this.clipIndex = d;
        this.clip = null;
    }

    public uint GetAuxObjectIndex()
    {
        return this.auxObjectIndex;
    }

    public void SetAuxObjectIndex(uint d)
    {
        this.auxObjectIndex = d;
        this.auxObject = null;
    }

    public uint GetBrushIndex()
    {
        return this.brushIndex;
    }

    public void SetBrushIndex(uint d)
    {
        this.brushIndex = d;
        this.brush = null;
    }

    public uint GetPenIndex()
    {
        return this.penIndex;
    }

    public void SetPenIndex(uint d)
    {
        this.penIndex = d;
        this.pen = null;
    }

    public uint GetFontIndex()
    {
        return this.fontIndex;
    }

    public void SetFontIndex(uint d)
    {
        this.fontIndex = d;
        this.font = null;
    }

    /// <summary>
    /// Lazily builds the pen. Index 0 falls back to stock Code7, a black pen of about one device
    /// unit, and a defined ErrorCode2 value uses that stock object. Any other index is looked up in
    /// the handle table. The result stays cached until SetPenIndex or SetPen replaces it.
    /// </summary>
    public Aspose.Drawing.Pen GetPen()
    {
        if (this.pen == null)
        {
            if (this.GetPenIndex() == 0)
            {
                this.pen = this.GetStockObject(ErrorCode2.Code7) as Aspose.Drawing.Pen;
            }
            else
            {
                // Enum.IsDefined throws unless ErrorCode2's underlying type matches the uint
                // passed here, so every index check of this kind depends on that underlying type.
                if (System.Enum.IsDefined(typeof(ErrorCode2), this.GetPenIndex()))
                {
                    this.pen = this.GetStockObject((ErrorCode2)(this.GetPenIndex())) as Aspose.Drawing.Pen;
                }
                else
                {
                    // Zero and stock values are handled above, so only handle-table indexes reach
                    // this lookup, and only PaletteObject and BitmapObject entries can produce a
                    // pen.
                    ShallowCopyable objs = this.GetHandleTable().GetObject(this.GetPenIndex());
                    if (objs is PaletteObject)
                    {
                        this.pen = ((PaletteObject)(objs)).sAiFd(this);
                    }
                    else if (objs is BitmapObject)
                    {
                        this.pen = ((BitmapObject)(objs)).sAiFd(this);
                    }
                    else
                    {
                        // An empty slot or any other entry type throws here. Concatenating a null
                        // entry adds nothing to the message.
                        throw new System.ArgumentException(StringTable.d(2013513313) + objs);
                    }
                }
            }
        }

        return this.pen;
    }

    public void SetPen(Aspose.Drawing.Pen d)
    {
        this.pen = d;
    }

    /// <summary>
    /// Gets or sets the Brush.
    /// </summary>
    public Aspose.Drawing.Brush GetBrush()
    {
        // Index 0 defaults to stock Code4, a black solid brush. Otherwise the same stock or
        // handle-table rule as GetPen applies, and BrushDescriptor2 and ExtPenObject are the
        // accepted entry types.
        if (this.brush == null)
        {
            if (this.GetBrushIndex() == 0)
            {
                this.brush = (Aspose.Drawing.Brush)this.GetStockObject(ErrorCode2.Code4);
            }
            else
            {
                if (System.Enum.IsDefined(typeof(ErrorCode2), this.GetBrushIndex()))
                {
                    this.brush = this.GetStockObject((ErrorCode2)(this.GetBrushIndex())) as Aspose.Drawing.Brush;
                }
                else
                {
                    ShallowCopyable objs = this.GetHandleTable().GetObject(this.GetBrushIndex());
                    if (objs is BrushDescriptor2)
                    {
                        this.brush = ((BrushDescriptor2)objs).d(this);
                    }
                    else if (objs is ExtPenObject)
                    {
                        // The ExtPenObject entry yields an image for the current clip, which is
                        // wrapped in a texture brush.
                        var img = ((ExtPenObject)objs).jkg(this.GetClip());
                        var textureBrush = new Aspose.Drawing.TextureBrush(img);

                        // Multiplying the brush by the inverse of world-times-mapping cancels that
                        // combined transform when the brush is used under it, so the tiles are not
                        // stretched by the mapping. Example: with a combined scale of 2, the brush
                        // gets 0.5, and the two multiply back to 1.
                        var mat = this.GetCombinedTransform().Clone();
                        mat.Invert();
                        textureBrush.MultiplyTransform(mat);

                        this.brush = textureBrush;
                    }
                    else
                    {
                        throw new System.ArgumentException(StringTable.d(2013513281) + objs);
                    }
                }
            }
        }

        return brush;
    }

    /// <summary>
    /// Gets or sets the Brush.
    /// </summary>

    public void SetBrush(Aspose.Drawing.Brush d)
    {
        this.brush = d;
    }

    /// <summary>
    /// Index 0 defaults to stock Code16, a 12-point regular font in the system default family.
    /// FontDescriptor2 and FontDescriptorAlt are the only handle-table types accepted.
    /// </summary>
    public Aspose.Drawing.Font GetFont()
    {
        if (this.font == null)
        {
            if (this.GetFontIndex() == 0)
            {
                this.font = (Aspose.Drawing.Font)this.GetStockObject(ErrorCode2.Code16);
            }
            else
            {
                if (System.Enum.IsDefined(typeof(ErrorCode2), this.GetFontIndex()))
                {
                    this.font = this.GetStockObject((ErrorCode2)(this.GetFontIndex())) as Aspose.Drawing.Font;
                }
                else
                {
                    ShallowCopyable objs = this.GetHandleTable().GetObject(this.GetFontIndex());
                    if (objs is FontDescriptor2)
                    {
                        this.font = ((FontDescriptor2)(objs)).xAiFd(this);
                    }
                    else if (objs is FontDescriptorAlt)
                    {
                        this.font = ((FontDescriptorAlt)(objs)).xAiFd(this);
                    }
                    else
                    {
                        throw new System.ArgumentException(StringTable.d(2013513263) + objs);
                    }
                }
            }
        }

        return this.font;
    }


    public void SetFont(Aspose.Drawing.Font d)
    {
        this.font = d;
    }

    public ClipData GetClip()
    {
        // Index 0 means no clip: the cache stays null and null is returned without a handle-table
        // lookup.
        if ((this.clip == null) && (this.GetClipIndex() != 0))
        {
            ShallowCopyable obj = this.GetHandleTable().GetObject(this.GetClipIndex());
            // An empty slot returns null without caching anything, so the next call looks the
            // index up again.
            if (obj == null)
            {
                return null;
            }

            // The clip built from the descriptor is cached until SetClipIndex or SetClip replaces
            // it. GetBrush and CreateBrush pass it on when building texture brushes.
            if (obj is ClipDescriptor)
            {
                this.clip = ClipData.d((ClipDescriptor)(obj));
            }
            else
            {
                throw new ArgumentException(StringTable.d(2013513228) + obj);
            }
        }
        return clip;
    }

    public void SetClip(ClipData d)
    {
        this.clip = d;
    }

    /// <summary>
    /// Gets or sets the object.
    /// </summary>
    public object GetAuxObject()
    {
        // Follows the same lazy rule as GetClip, accepting LogBrushObject or BrushObject entries.
        // An empty slot is again returned as null without caching.
        if ((this.auxObject == null) && (this.GetAuxObjectIndex() != 0))
        {
            ShallowCopyable obj = this.GetHandleTable().GetObject(this.GetAuxObjectIndex());
            if (obj == null)
            {
                return null;
            }

            if (obj is LogBrushObject)
            {
                this.auxObject = ((LogBrushObject)(obj)).d(this);
            }
            else if (obj is BrushObject)
            {
                this.auxObject = ((BrushObject)(obj)).d(this);
            }
            else
            {
                throw new ArgumentException(StringTable.d(2013513448) + obj);
            }
        }

        return auxObject;
    }

    public void SetAuxObject(object d)
    {
        this.auxObject = d;
    }

    public GraphicsPath GetPath()
    {
        return this.path;
    }

    public void SetPath(GraphicsPath d)
    {
        this.path = d;
    }

    public bool HasPath()
    {
        return this.path != null;
    }

    public GraphicsPath GetSecondaryPath()
    {
        return this.secondaryPath;
    }

    public void SetSecondaryPath(GraphicsPath d)
    {
        this.secondaryPath = d;
    }

    public Aspose.Drawing.Region GetRegion()
    {
        return this.region;
    }

    public void SetRegion(Aspose.Drawing.Region d)
    {
        this.region = d;
    }

    public HandleTable GetHandleTable()
    {
        return this.handleTable;
    }

    public void SetHandleTable(HandleTable d)
    {
        this.handleTable = d;
    }

    public Aspose.Drawing.Color GetBackgroundColor()
    {
        return this.backgroundColor;
    }

    public void SetBackgroundColor(Aspose.Drawing.Color d)
    {
        this.backgroundColor = d;
    }

    public Aspose.Drawing.Color GetTextColor()
    {
        return this.textColor;
    }

    public void SetTextColor(Aspose.Drawing.Color d)
    {
        this.textColor = d;
    }

    public Aspose.Drawing.Point GetPosition()
    {
        return this.position;
    }

    public void SetPosition(Aspose.Drawing.Point d)
    {
        this.position = d;
    }

    public Aspose.Drawing.Point GetSecondaryPosition()
    {
        return this.secondaryPosition;
    }

    public void SetSecondaryPosition(Aspose.Drawing.Point d)
    {
        this.secondaryPosition = d;
    }

    public int GetDisplayUnit()
    {
        return this.displayUnit;
    }

    public void SetDisplayUnit(int d)
    {
        this.displayUnit = d;
    }

    public int GetLayer()
    {
        return this.layer;
    }

    public void SetLayer(int d)
    {
        this.layer = d;
    }

    public uint GetFlags()
    {
        return this.flags;
    }

    public void SetFlags(uint d)
    {
        this.flags = d;
    }

    public FillMode2 GetFillMode()
    {
        return this.fillMode;
    }

    public void SetFillMode(FillMode2 d)
    {
        this.fillMode = d;
    }

    public float GetMiterLimit()
    {
        return this.miterLimit;
    }

    public void SetMiterLimit(float d)
    {
        this.miterLimit = d;
    }

    public LineJoinKind GetLineJoin()
    {
        return this.lineJoin;
    }

    public void SetLineJoin(LineJoinKind d)
    {
        this.lineJoin = d;
    }

    public Payload GetRasterOperation()
    {
        return this.rasterOperation;
    }

    public void SetRasterOperation(Payload d)
    {
        this.rasterOperation = d;
    }

    public StretchMode GetStretchMode()
    {
        return this.stretchMode;
    }

    public void SetStretchMode(StretchMode d)
    {
        this.stretchMode = d;
    }

    public Aspose.Drawing.Rectangle GetViewport()
    {
        return this.viewport;
    }

    /// <summary>
    /// Gets or sets Viewport extents.
    /// </summary>
    public void SetViewport(Aspose.Drawing.Rectangle d)
    {
        this.viewport = d;
    }

    public Aspose.Drawing.Rectangle GetWindow()
    {
        return this.window;
    }

    /// <summary>
    /// Gets or sets Window extents.
    /// </summary>
    public void SetWindow(Aspose.Drawing.Rectangle d)
    {
        this.window = d;
    }

    public uint GetOptions()
    {
        return this.options;
    }

    public void SetOptions(uint d)
    {
        this.options = d;
    }

    public MapMode GetMapMode()
    {
        return this.mapMode;
    }

    public void SetMapMode(MapMode d)
    {
        this.mapMode = d;
    }

    public DeviceLayout GetLayout()
    {
        return this.layout;
    }

    public void SetLayout(DeviceLayout d)
    {
        this.layout = d;
    }

    public LineStyle GetLineStyle()
    {
        return this.lineStyle;
    }

    public void SetLineStyle(LineStyle d)
    {
        this.lineStyle = d;
    }

    public Aspose.Drawing.Point GetOrigin()
    {
        return this.origin;
    }

    public void SetOrigin(Aspose.Drawing.Point d)
    {
        this.origin = d;
    }

    public BrushStyle GetBrushStyle()
    {
        return this.brushStyle;
    }

    public void SetBrushStyle(BrushStyle d)
    {
        this.brushStyle = d;
    }

    public HatchStyle GetHatchStyle()
    {
        return this.hatchStyle;
    }

    public void SetHatchStyle(HatchStyle d)
    {
        this.hatchStyle = d;
    }

    public ImageRef GetImage()
    {
        return this.image;
    }

    public void SetImage(ImageRef d)
    {
        this.image = d;
    }

    public Aspose.Drawing.Bitmap GetBitmap()
    {
        return this.bitmap;
    }

    /// <summary>
    /// Gets or sets the current bitmap.
    /// </summary>

    public void SetBitmap(Aspose.Drawing.Bitmap d)
    {
        // The bitmap is forwarded to the current context as well. A context installed later
        // through SetContext is not given it here.
        this.bitmap = d;
        if (context != null)
        {
            context.SetBitmap(this.bitmap);
        }
    }

    public GraphicsContext GetContext()
    {
        return this.context;
    }

    public void SetContext(GraphicsContext d)
    {
        this.context = d;
    }

    /// <summary>
    /// Returns a clone, so callers can change the matrix without touching the stored mapping.
    /// </summary>
    internal Aspose.Drawing.Drawing2D.Matrix GetMappingTransform() => this.mappingTransform.Clone();

    /// <summary>
    /// Stores the given instance itself, not a copy, and raises the dirty flag.
    /// </summary>
    internal void SetMappingTransform(Matrix d)
    {
        this.mappingTransform = d;
        this.dirty = true;
    }
    public float GetScaleX()
    {
        return this.ScaleX;
    }

    public void SetScaleX(float d)
    {
        ScaleX = d;
    }

    public float GetScaleY()
    {
        return this.ScaleY;
    }

    public void SetScaleY(float d)
    {
        ScaleY = d;
    }

    /// <summary>
    ///  Gets or sets Window size.
    /// </summary>
    public Aspose.Drawing.Size GetViewSize()
    {
        return this.ViewSize;
    }

    public void SetViewSize(Aspose.Drawing.Size d)
    {
        this.ViewSize = d;
    }

    public Aspose.Drawing.Size GetExtentSize()
    {
        return this.ExtentSize;
    }

    public void SetExtentSize(Aspose.Drawing.Size d)
    {
        ExtentSize = d;
    }

    /// <summary>
    /// The world and device clips, device bounds, device and page transforms and backend state live
    /// in the backend, not in fields here. Of their setters, only the two clip setters raise the
    /// dirty flag.
    /// </summary>
    internal Aspose.Drawing.Region GetWorldClip()
    {
        return backend.iif();
    }

    internal void SetWorldClip(Aspose.Drawing.Region d)
    {
        backend.v(d);
        dirty = true;
    }

    public Aspose.Drawing.Region GetDeviceClip()
    {
        return backend.iic();
    }

    public void SetDeviceClip(Aspose.Drawing.Region d)
    {
        backend.d(d);
        dirty = true;
    }

    public Aspose.Drawing.Rectangle GetDeviceBounds()
    {
        return backend.iid();
    }

    public void SetDeviceBounds(Aspose.Drawing.Rectangle d)
    {
        backend.d(d);
    }

    public Aspose.Drawing.Drawing2D.Matrix GetDeviceTransform()
    {
        return backend.iie();
    }

    public void SetDeviceTransform(Aspose.Drawing.Drawing2D.Matrix d)
    {
        backend.d(d);
    }

    public Aspose.Drawing.Drawing2D.Matrix GetWorldTransform()
    {
        return this.worldTransform;
    }

    public void SetWorldTransform(Aspose.Drawing.Drawing2D.Matrix d)
    {
        // Stores the instance, not a copy, and raises the dirty flag. Save and Restore clone
        // around this call, so a frame never shares the live matrix.
        this.worldTransform = d;
        this.dirty = true;
    }

    public Aspose.Drawing.Drawing2D.Matrix GetPageTransform()
    {
        return backend.v();
    }

    public void SetPageTransform(Aspose.Drawing.Drawing2D.Matrix d)
    {
        backend.v(d);
    }

    public BackendState GetBackendState()
    {
        return backend.d();
    }

    public void SetBackendState(BackendState d)
    {
        backend.d(d);
    }

    /// <summary>
    /// Appending world and then mapping means a point is transformed by the world matrix first and
    /// by the mapping second. Example: a world scale of 2 and a mapping translation of (10, 0) send
    /// (1, 1) to (2, 2) and then to (12, 2).
    /// </summary>
    public Aspose.Drawing.Drawing2D.Matrix GetCombinedTransform()
    {
        Aspose.Drawing.Drawing2D.Matrix matrix = new Aspose.Drawing.Drawing2D.Matrix();
        matrix.Multiply(this.GetWorldTransform(), Aspose.Drawing.Drawing2D.MatrixOrder.Append);
        matrix.Multiply(this.GetMappingTransform(), Aspose.Drawing.Drawing2D.MatrixOrder.Append);

        return matrix;
    }

    /// <summary>
    /// Gets the save depth.
    /// </summary>
    public int GetSaveDepth()
    {
        return this.savedStates.Count;
    }
    #endregion Properties

    #region Public 

    /// <summary>
    /// This method returns the specified system component.
    /// </summary>
    public object GetStockObject(ErrorCode2 d)
    {

        // Most stock objects are created anew on each call. Code17 and Code18 return the current
        // brush or pen instead, and Code5, Code8 and any other value return null.
        switch ((uint)d)
        {
            case unchecked((uint)ErrorCode2.Code0):
                return new Aspose.Drawing.SolidBrush(Aspose.Drawing.Color.White);
            case unchecked((uint)ErrorCode2.Code1):
                // Code1 to Code3 are opaque gray brushes with 192, 128 and 64 in each color
                // channel.
                return new Aspose.Drawing.SolidBrush(Aspose.Drawing.Color.FromArgb(unchecked(255), unchecked((byte)192), unchecked((byte)192), unchecked((byte)192)));
            case unchecked((uint)ErrorCode2.Code2):
                return new Aspose.Drawing.SolidBrush(Aspose.Drawing.Color.FromArgb(unchecked(255), unchecked((byte)128), unchecked((byte)128), unchecked((byte)128)));
            case unchecked((uint)ErrorCode2.Code3):
                return new Aspose.Drawing.SolidBrush(Aspose.Drawing.Color.FromArgb(unchecked(255), unchecked((byte)64), unchecked((byte)64), unchecked((byte)64)));
            case unchecked((uint)ErrorCode2.Code4):
                return new Aspose.Drawing.SolidBrush(Aspose.Drawing.Color.Black);
            case unchecked((uint)ErrorCode2.Code5):
                return null;
            case unchecked((uint)ErrorCode2.Code6):
                {
                    // The width keeps the stroke about one device unit wide: 2 divided by the sum
                    // of the absolute x and y scale elements of world-times-mapping. Example:
                    // scales of 0.5 and 0.5 give a width of 2, which the transform maps back to 1.
                    var ctm = this.GetCombinedTransform();
                    float sx = Math.Abs(ctm.Elements[0]);
                    float sy = Math.Abs(ctm.Elements[3]);
                    float penWidth = 2 / (sx + sy);
                    return new Aspose.Drawing.Pen(Aspose.Drawing.Color.White, penWidth);
                }
            case unchecked((uint)ErrorCode2.Code7):
                {
                    var ctm = this.GetCombinedTransform();
                    float sx = Math.Abs(ctm.Elements[0]);
                    float sy = Math.Abs(ctm.Elements[3]);
                    float penWidth = 2 / (sx + sy);
                    return new Aspose.Drawing.Pen(Aspose.Drawing.Color.Black, penWidth);
                }
            case unchecked((uint)ErrorCode2.Code8):
                {
                    return null;
                }
            case unchecked((uint)ErrorCode2.Code9):
            case unchecked((uint)ErrorCode2.Code10):
            case unchecked((uint)ErrorCode2.Code11):
            case unchecked((uint)ErrorCode2.Code13):
            case unchecked((uint)ErrorCode2.Code15):
            case unchecked((uint)ErrorCode2.Code16):
                return FontFactory.CreateFont(Aspose.Drawing.SystemFonts.DefaultFont.Name, 12.0f, Aspose.Drawing.FontStyle.Regular);
            case unchecked((uint)ErrorCode2.Code12):
                return FontFactory.CreateFont(Aspose.Drawing.SystemFonts.DefaultFont.Name, 12.0f, Aspose.Drawing.FontStyle.Bold);
            case unchecked((uint)ErrorCode2.Code17):
                // If the brush index itself is Code17, GetBrush would come straight back into this
                // case without end, so the white stock brush is returned instead. Otherwise the
                // current brush is returned.
                return this.GetBrushIndex() == unchecked((uint)ErrorCode2.Code17) ? this.GetStockObject(ErrorCode2.Code0) : this.GetBrush();
            case unchecked((uint)ErrorCode2.Code18):
                // The same guard applies to pens: a pen index of Code18 yields the black stock pen
                // rather than recursing through GetPen.
                return this.GetPenIndex() == unchecked((uint)ErrorCode2.Code18) ? this.GetStockObject(ErrorCode2.Code7) : this.GetPen();
            default:
                return null;
        }


    }
    /// <summary>
    /// Sets the coordinate systems.
    /// </summary>
    internal void UpdateMappingTransform()
    {
        // Rebuilds mappingTransform from the map mode. The scale comes from the mode, or from
        // viewport over window extents, and the offset maps the window origin onto the viewport
        // origin.
        float startX = 0.0f;
        float startY = 0.0f;
        float scaleX = 0.0f;
        float scaleY = 0.0f;

        float inchConvert = unchecked((float)(25.4));
        switch (this.GetMapMode())
        {

            case MapMode.MM_TEXT:
                // MM_TEXT keeps one logical unit per display unit, so only the window and viewport
                // origins shift the mapping.
                scaleX = scaleY = 1;
                break;
            // By this arithmetic ScaleX and ScaleY are display units per millimetre, and y is
            // negated so that larger logical y moves up. Example: with ScaleX 4, MM_LOMETRIC gives
            // 0.4, MM_LOENGLISH gives 4*25.4/100 = 1.016, and MM_TWIPS gives about 0.0706 per
            // unit.
            case MapMode.MM_LOMETRIC:
                scaleX = this.GetScaleX() / 10;  //scale = 0.1mm
                scaleY = -this.GetScaleY() / 10;
                break;
            case MapMode.MM_HIMETRIC:
                scaleX = this.GetScaleX() / 100;
                scaleY = -this.GetScaleY() / 100;
                break;
            case MapMode.MM_LOENGLISH:
                scaleX = this.GetScaleX() * inchConvert / 100;
                scaleY = -this.GetScaleY() * inchConvert / 100;
                break;
            case MapMode.MM_HIENGLISH:
                scaleX = this.GetScaleX() * inchConvert / 1000;
                scaleY = -this.GetScaleY() * inchConvert / 1000;
                break;
            case MapMode.MM_TWIPS:
                scaleX = this.GetScaleX() * inchConvert / 1440;
                scaleY = -this.GetScaleY() * inchConvert / 1440;
                break;
            case MapMode.MM_ISOTROPIC:
            case MapMode.MM_ANISOTROPIC:
                // Both modes use viewport extent over window extent for each axis, falling back to
                // 1 when either rectangle equals Rectangle.Empty. Example: a viewport width of 200
                // and a window width of 100 give a scaleX of 2.
                scaleX = ((this.GetViewport() != Aspose.Drawing.Rectangle.Empty)
        && (this.GetWindow() != Aspose.Drawing.Rectangle.Empty))
        ? (float)(this.GetViewport().Width)
        / (float)(this.GetWindow().Width) : unchecked((float)(1));
                scaleY = ((this.GetViewport() != Aspose.Drawing.Rectangle.Empty)
        && (this.GetWindow() != Aspose.Drawing.Rectangle.Empty))
        ? (float)(this.GetViewport().Height)
        / (float)(this.GetWindow().Height) : unchecked((float)(1));
                break;
            default:
                // An unrecognised map mode leaves the existing mapping transform and dirty flag
                // untouched.
                return;
        }
        // This offset moves the window origin onto the viewport origin. Example: with window X 10,
        // viewport X 5 and scaleX 2, startX is -10*2+5 = -15.
        startX = unchecked(-this.GetWindow().X * scaleX + this.GetViewport().X);
        startY = unchecked(-this.GetWindow().Y * scaleY + this.GetViewport().Y);
        // Translate and then Scale in the default prepend order make a point scale first and
        // translate second. Window X 10 therefore maps to 10*2-15 = 5, the viewport X.
        Matrix matrix = new Matrix();
        matrix.Translate(startX, startY);
        matrix.Scale(scaleX, scaleY);
        // Stored through SetMappingTransform so that the dirty flag is raised.
        this.SetMappingTransform(matrix);
    }

    /// <summary>
    /// Builds a brush for any index without caching it or changing the current selection. An
    /// unmatched or empty handle-table entry returns null instead of throwing. The ExtPenObject
    /// texture brush made here gets no inverse-transform step.
    /// </summary>
    public Aspose.Drawing.Brush CreateBrush(uint d)
    {
        Aspose.Drawing.Brush result = null;

        if (System.Enum.IsDefined(typeof(ErrorCode2), d))
        {
            result = (Aspose.Drawing.Brush)this.GetStockObject((ErrorCode2)(d));
        }
        else
        {
            ShallowCopyable obj = this.GetHandleTable().GetObject(d);
            if (obj is BrushDescriptor2)
            {
                result = ((BrushDescriptor2)obj).d(this);
            }
            else if (obj is ExtPenObject)
            {
                result = new Aspose.Drawing.TextureBrush(((ExtPenObject)obj).jkg(this.GetClip()));
            }
        }
        return result;
    }

    /// <summary>
    /// Pushes a snapshot of the state onto the stack. The device clip and world transform are
    /// cloned, and the handle table is stored through its Copy method for Restore's pen and brush
    /// checks. Calling the pen, brush, font, clip and aux getters builds any pending cached object
    /// first. The mapping transform, scales, path and bitmap are not saved.
    /// </summary>
    public void Save()
    {
        SavedState2 saveFrame = new SavedState2();
        saveFrame.d(this.GetLineStyle());
        saveFrame.d(this.GetBackgroundColor());
        saveFrame.d(this.GetLineJoin());
        saveFrame.d(this.GetDisplayUnit());
        saveFrame.v(this.GetLayer());
        saveFrame.v(this.GetOrigin());
        saveFrame.d(this.GetBrushStyle());
        saveFrame.d(this.GetDeviceClip().Clone());
        saveFrame.d(this.GetDeviceBounds());
        saveFrame.v(this.GetRegion());
        saveFrame.b(this.GetOptions());
        saveFrame.d(this.GetHatchStyle());
        saveFrame.d(this.GetLayout());
        saveFrame.d(this.GetMapMode());
        saveFrame.d(this.GetMiterLimit());
        saveFrame.d(this.GetFillMode());
        saveFrame.d(this.GetPosition());
        saveFrame.d(this.GetRasterOperation());
        saveFrame.n(this.GetAuxObjectIndex());
        saveFrame.t(this.GetClipIndex());
        saveFrame.d(this.GetPenIndex());
        saveFrame.v(this.GetBrushIndex());
        saveFrame.c(this.GetFontIndex());
        saveFrame.d(this.GetPen());
        saveFrame.d(this.GetBrush());
        saveFrame.d(this.GetFont());
        saveFrame.d(this.GetClip());
        saveFrame.d(this.GetAuxObject());
        saveFrame.d(this.GetSecondaryPath());
        saveFrame.d(this.GetStretchMode());
        saveFrame.B(this.GetFlags());
        saveFrame.v(this.GetTextColor());
        saveFrame.d(this.GetImage());
        saveFrame.v(this.GetViewport());
        saveFrame.c(this.GetWindow());
        saveFrame.d(this.GetWorldTransform().Clone());
        // Restore looks up the saved pen and brush indexes in this table to compare them with the
        // live table.
        saveFrame.d(this.GetHandleTable().Copy());
        saveFrame.d(this.GetContext());
        this.savedStates.Push(saveFrame);
    }

    /// <summary>
    /// A non-negative d pops frames until the depth equals d, and a negative d pops up to -d
    /// frames, stopping at an empty stack. Only the last frame popped is written back. Example: at
    /// depth 5, Restore(2) pops three frames and applies the one pushed by the third Save;
    /// Restore(-1) undoes the latest Save.
    /// </summary>
    public void Restore(int d)
    {
        SavedState2 saveFrame = null;
        if (d >= 0)
        {
            if (this.GetSaveDepth() > d)
            {
                while (this.GetSaveDepth() > d)
                {
                    saveFrame = this.savedStates.Pop();
                }
            }
            else
            {
                // Asking for a depth at or above the current one throws. Restore(0) on an empty
                // stack therefore throws, while Restore(-1) on an empty stack does nothing.
                throw new ArgumentException(StringTable.d(2013513392));
            }
        }
        else if (d < 0)
        {

            for (; (d < 0) && (this.GetSaveDepth() > 0); d++)
            {
                saveFrame = this.savedStates.Pop();
            }
        }

        if (saveFrame != null)
        {
            this.SetLineStyle(saveFrame.kzb());
            this.SetBackgroundColor(saveFrame.kyr());
            this.SetLineJoin(saveFrame.kyw());
            this.SetDisplayUnit(saveFrame.kyt());
            this.SetLayer(saveFrame.kzj());
            this.SetOrigin(saveFrame.kzl());
            this.SetBrushStyle(saveFrame.kzc());
            // Cloned so the region handed to the backend is a separate object from the one held in
            // the frame.
            this.SetDeviceClip(saveFrame.kyo().Clone());
            this.SetRegion(saveFrame.kzh());
            this.SetOptions(saveFrame.b());
            this.SetHatchStyle(saveFrame.kzd());
            this.SetLayout(saveFrame.kza());
            this.SetMapMode(saveFrame.kyz());
            this.SetMiterLimit(saveFrame.kyv());
            this.SetFillMode(saveFrame.kyu());
            this.SetPosition(saveFrame.kys());
            this.SetRasterOperation(saveFrame.kyx());
            // A stock or zero index is always restored. Any other saved pen is restored only if
            // its handle slot still holds an equal object. If
            // the handle was deleted or reused since the Save, the current pen is kept, so a stale
            // pen object is never brought back.
            ShallowCopyable currentPen = this.GetHandleTable().GetObject(saveFrame.kyi());
            ShallowCopyable savedPen = saveFrame.kzf().GetObject(saveFrame.kyi());
            if (((savedPen != null) && savedPen.Equals(currentPen)) || (saveFrame.kyi() == 0) || System.Enum.IsDefined(typeof(ErrorCode2), saveFrame.kyi()))
            {
                // The index is set before the object because SetPenIndex clears the cached pen and
                // would otherwise discard the restored one.
                this.SetPenIndex(saveFrame.kyi());
                this.SetPen(saveFrame.kyj());
            }

            // The brush follows the same handle-match rule as the pen, again setting the index
            // before the object.
            ShallowCopyable currentBrush = this.GetHandleTable().GetObject(saveFrame.v());
            ShallowCopyable savedBrush = saveFrame.kzf().GetObject(saveFrame.v());
            if (((savedBrush != null) && savedBrush.Equals(currentBrush)) || (saveFrame.v() == 0) || System.Enum.IsDefined(typeof(ErrorCode2), saveFrame.v()))
            {
                this.SetBrushIndex(saveFrame.v());
                this.SetBrush(saveFrame.kyk());
            }

            // The aux-object, clip and font indexes are restored unconditionally, without the
            // handle comparison used for pen and brush. Each index is set before its object, so
            // the object is not cleared afterwards.
            this.SetAuxObjectIndex(saveFrame.n());
            this.SetClipIndex(saveFrame.t());
            this.SetFontIndex(saveFrame.c());
            this.SetFont(saveFrame.kyl());
            this.SetClip(saveFrame.kym());
            this.SetAuxObject(saveFrame.kyn());
            this.SetSecondaryPath(saveFrame.d());
            this.SetStretchMode(saveFrame.kyy());
            this.SetFlags(saveFrame.B());
            this.SetTextColor(saveFrame.kzi());
            this.SetImage(saveFrame.kze());
            this.SetViewport(saveFrame.kzk());
            this.SetWindow(saveFrame.kzm());
            // The clone keeps the restored world transform separate from the matrix held in the
            // popped frame.
            this.SetWorldTransform(saveFrame.kyq().Clone());
            this.SetContext(saveFrame.kzg());
            saveFrame = null;
        }
    }
    #endregion Public Function
}
