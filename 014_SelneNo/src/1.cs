/*
 * Renders recorded drawing commands into rectangles of a raster image, decodes EMF+ bitmap pixels
 * into ARGB values, and defines several small data holders, writers and base classes for other
 * formats. In RecordRenderer, the nested loader redraws the records into a GDI+ bitmap for one
 * pixel rectangle at a time. It starts from the transform, clip and page unit held in the shared
 * RenderState3, then stores the final transform and clip back into that state, so each call
 * continues where the previous one ended. EmfPlusBitmapSource copies a rectangle of EMF+ pixel
 * data, row by row, into a cached raster image as 32-bit ARGB integers.
 */
using System;
using System.Collections.Generic;
using SelneNo;
using SelneNo.FileFormats.Emf.EmfPlus.Consts;
using SelneNo.FileFormats.Emf.EmfPlus.Objects;
using Bitmap = System.Drawing.Bitmap;
using Graphics = System.Drawing.Graphics;
using GraphicsUnit = System.Drawing.GraphicsUnit;
using Matrix = System.Drawing.Drawing2D.Matrix;
using RectangleF = System.Drawing.RectangleF;
using Region = System.Drawing.Region;

/// <summary>
/// Keeps the image, the record list and a state object that can be swapped. The nested loader reads
/// this state through GetState and updates it at the end of each Process call.
/// </summary>
internal sealed class RecordRenderer : IRegionInvalidator
{
    private readonly RasterImage image;
    private readonly ICollection<IPageSettings> records;
    private RenderState3 state;
    /// <summary>
    /// Only image and records are checked for null; state is stored as given and may be null until
    /// SetState replaces it.
    /// </summary>
    public RecordRenderer(RasterImage image, ICollection<IPageSettings> records, RenderState3 state)
    {
        if (image == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312927663));
        }
        if (records == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312927650));
        }
        this.image = image;
        this.records = records;
        this.SetState(state);
    }
    public RenderState3 GetState()
    {
        return this.state;
    }
    public void SetState(RenderState3 state)
    {
        this.state = state;
    }
    /// <summary>
    /// Puts this instance and the requested rectangle into an object array and passes them to a
    /// member obtained through Resources.OpenResource().
    /// </summary>
    public void __ncde202f9ef21f9d6f31775b1(Rectangle rectangle)
    {
        Resources.dje_zXXHNNR89AMAT662UWJHPA4PLYG2P5H9F9HG37299C9S25HGJ4FXS86942FCA_ejd().cxyk(Resources.OpenResource(), "D`'@/1,CVj", new object[] { this, rectangle });
    }
    /// <summary>
    /// Draws the owner's records for a requested pixel rectangle and writes the result back into
    /// the caller's pixel array. The owner's state supplies the starting graphics settings, and the
    /// state is updated when drawing ends.
    /// </summary>
    private sealed class RecordPixelLoader : IPartialArgb32PixelLoader, IDisposable
    {
        private readonly RasterImage image;
        private readonly ICollection<IPageSettings> records;
        private readonly RasterRegionEditor editor;
        private readonly RecordRenderer owner;
        public RecordPixelLoader(RasterImage image, ICollection<IPageSettings> records, RasterRegionEditor editor, RecordRenderer owner)
        {
            this.image = image;
            this.records = records;
            this.editor = editor;
            this.owner = owner;
        }
        /// <summary>
        /// Removes the buffer entry that the image's pool holds for this loader instance. Process
        /// queries the same entry with GetObjectBufferSize(this).
        /// </summary>
        public void Dispose()
        {
            this.image.cwen().RemoveObjectBuffer(this);
        }
        /// <summary>
        /// Sets up a bitmap the size of the rectangle and copies the incoming pixels into it. Each
        /// record is then replayed onto it: page-setting records change the transform and clip, and
        /// every other record draws. Finally the bitmap is copied back into pixels.
        /// </summary>
        public void Process(Rectangle pixelsRectangle, int[] pixels, Point start, Point end)
        {
            int requiredBytes;
            BufferPool2 bufferPool;
            long availableBytes;
            Bitmap bitmap;
            int width = pixelsRectangle.Width;
            int height = pixelsRectangle.Height;
            // An empty rectangle, or one with a negative size, is rejected before any memory is
            // reserved.
            if (width <= 0 || height <= 0)
            {
                throw new ArgumentException(StringDecoder.DecodeString(312927729), StringDecoder.DecodeString(312927640));
            }
            // True when the request is not the whole area stored in the state. Only in that case
            // are bounded visuals given the sub-rectangle they must draw.
            bool boundsChanged = pixelsRectangle != this.owner.GetState().GetBounds();
            requiredBytes = 0;
            bufferPool = null;
            availableBytes = 0L;
            try
            {
                bufferPool = this.image.cwen();
                // The size check runs only when the pool gives a positive size hint and the
                // rectangle is taller than one row.
                if (bufferPool.GetBufferSizeHint() > 0)
                {
                    if (height > 1)
                    {
                        // Four bytes per 32-bit pixel. If the multiplication overflows, the
                        // product wraps to a negative number, so a negative size means the bitmap
                        // can't be allocated.
                        int size = width * height * 4;
                        if (size < 0)
                        {
                            throw new OutOfMemoryException();
                        }
                        requiredBytes = size;
                        long objectBufferSize = bufferPool.GetObjectBufferSize(this);
                        // Fails early when the pool reports a positive buffer that is smaller than
                        // the need, and the need is large. For example, 1000x1000 needs 4,000,000
                        // bytes, so with a 1,000,000-byte buffer it throws.
                        if (objectBufferSize > 0L && objectBufferSize < requiredBytes && requiredBytes > 851968)
                        {
                            throw new OutOfMemoryException();
                        }
                        availableBytes = objectBufferSize;
                    }
                }
                bitmap = new Bitmap(width, height);
            }
            catch (ArgumentException)
            {
                // GDI+ raises ArgumentException when it can't create a bitmap this large; it is
                // reported to callers as OutOfMemoryException.
                throw new OutOfMemoryException();
            }
            // A rectangle that does not start at the origin needs a translation, so that its
            // top-left corner lands on bitmap pixel (0,0).
            bool shifted = pixelsRectangle.X != 0 || pixelsRectangle.Y != 0;
            try
            {
                // 96 DPI matches the resolution used by the unit conversions further down, so the
                // pixel offsets convert consistently.
                bitmap.SetResolution(96f, 96f);
                if (pixels != null)
                {
                    // Seeds the bitmap with the existing pixels, so the records draw over the
                    // current content.
                    BitmapHelper.WritePixels(bitmap, pixels, new Rectangle(0, 0, pixelsRectangle.Width, pixelsRectangle.Height), this.image.Palette);
                }
                using (Graphics graphics = Graphics.FromImage(bitmap))
                {
                    bool transformApplied;
                    Region region;
                    Matrix matrix;
                    transformApplied = false;
                    // The clip and transform are copies, so the local disposals in the loop below
                    // never dispose the objects that the state owns.
                    region = this.owner.GetState().GetClipRegion().Clone();
                    matrix = this.owner.GetState().GetTransform().Clone();
                    graphics.PageUnit = this.owner.GetState().GetPageUnit();
                    graphics.Transform = matrix;
                    graphics.Clip = region;
                    // Records are either page settings, which change the transform and clip, or
                    // render settings, which draw. Any other record type fails at the cast below.
                    foreach (IPageSettings record in this.records)
                    {
                        IRenderSettings settings;
                        IGdiPageSettings pageSettings = record as IGdiPageSettings;
                        if (pageSettings != null)
                        {
                            // Puts back the untranslated transform and clip before new page
                            // settings are applied. This keeps the pixel offset out of the
                            // transform that is captured just after.
                            if (transformApplied && shifted)
                            {
                                graphics.Transform = matrix;
                                graphics.Clip = region;
                            }
                            pageSettings.ApplyTo(graphics);
                            matrix.Dispose();
                            // Tracks the transform and clip that the page settings produced. When
                            // the rectangle is shifted, transformApplied becomes false, so the
                            // next drawing record adds the offset again.
                            matrix = graphics.Transform;
                            transformApplied = !shifted;
                            region.Dispose();
                            region = graphics.Clip;
                            continue;
                        }
                        settings = (IRenderSettings)record;
                        GraphicsUnit pageUnit = settings.PageUnit;
                        graphics.PageUnit = pageUnit;
                        graphics.CompositingQuality = settings.GetCompositingQuality();
                        graphics.InterpolationMode = settings.GetInterpolationMode();
                        graphics.SmoothingMode = settings.GetSmoothingMode();
                        graphics.TextRenderingHint = settings.GetTextRenderingHint();
                        // Converts the negative pixel offset into the current page unit at 96 DPI.
                        // For example, X=100 gives -100 in Pixel units and about -1.04 in Inch
                        // units.
                        if (!transformApplied && shifted)
                        {
                            float sx = (float)RenderSurfaceBase.ConvertUnits(GraphicsUnit.Pixel, pageUnit, -pixelsRectangle.X, 96f, 96f);
                            float sy = (float)RenderSurfaceBase.ConvertUnits(GraphicsUnit.Pixel, pageUnit, -pixelsRectangle.Y, 96f, 96f);
                            Matrix matrix2 = new Matrix();
                            matrix2.Translate(sx, sy);
                            Region region2 = null;
                            // An infinite clip is left as it is. A finite clip is assigned again
                            // after the new transform, so GDI+ places it under the translated
                            // coordinates.
                            if (!region.IsInfinite(graphics))
                            {
                                region2 = region.Clone();
                            }
                            // Multiply uses prepend order, so points go through the record
                            // transform first and are then moved by the offset.
                            matrix2.Multiply(matrix);
                            graphics.Transform = matrix2;
                            matrix2.Dispose();
                            if (region2 != null)
                            {
                                graphics.Clip = region2;
                                region2.Dispose();
                            }
                            transformApplied = true;
                        }
                        // Gives the visual its rectangle relative to the state's bounds. For
                        // example, bounds at (50,50) and a request at (150,60) give (100,10).
                        if (boundsChanged)
                        {
                            IBoundedVisual boundedVisual = settings as IBoundedVisual;
                            if (boundedVisual != null)
                            {
                                Rectangle rectangle = pixelsRectangle;
                                rectangle.Offset(-this.owner.GetState().GetBounds().X, -this.owner.GetState().GetBounds().Y);
                                boundedVisual.SetBounds(rectangle);
                                boundedVisual.__n4fbe94368a6ceca4b96f7763(boundsChanged);
                            }
                        }
                        try
                        {
                            // Arithmetic overflow while drawing is reported as out of memory. The
                            // finally block disposes each record's settings whether drawing
                            // succeeds or fails.
                            settings.RenderImage(this.image, bitmap, graphics);
                        }
                        catch (OverflowException)
                        {
                            throw new OutOfMemoryException();
                        }
                        finally
                        {
                            (settings as IDisposable)?.Dispose();
                        }
                    }
                    // Stores the transform and clip as they were after the last page-setting
                    // record. The next call starts from them.
                    this.owner.GetState().SetTransform(matrix);
                    this.owner.GetState().SetClipRegion(region);
                }
                if (pixels != null)
                {
                    // Copies the drawn bitmap back into the caller's pixel array, over the same
                    // rectangle.
                    this.editor.RenderRegion(pixelsRectangle, bitmap, pixels);
                }
            }
            finally
            {
                bitmap?.Dispose();
            }
        }
    }
}
/// <summary>
/// Each method builds one concrete ResourceReferenceBase or CompositeSpec from its arguments. No
/// arguments are checked.
/// </summary>
internal sealed class ObjectFactory8
{
    public static ObjectFactory8 Create() => new ObjectFactory8();
    public ResourceReferenceBase CreateNamedPair(string first, string second) => new lgg(first, second);
    public ResourceReferenceBase CreateNamedItem(string name) => new NamespaceNodeTest(name);
    public ResourceReferenceBase CreateEmpty() => new kx();
    public CompositeSpec CreateWithSettings(ResourceReferenceBase reference, IPriorityMatcher matcher) => new CompositeSpec(reference, matcher);
    public ResourceReferenceBase CreateStartEnd(StyleDefinition start, StyleDefinition end) => new alx(start, end);
    public ResourceReferenceBase CreateLeftRight(StyleDefinition left, StyleDefinition right) => new SeparatedPair(left, right);
    public ResourceReferenceBase CreateFromTo(StyleDefinition from, StyleDefinition to) => new NodeFilter(from, to);
    public ResourceReferenceBase CreateNamedValue(string name, string value) => new ExtensionFormatHandler(name, value);
    public ResourceReferenceBase CreateCombined(ResourceReferenceBase first, ResourceReferenceBase second) => new CompositeTypeName(first, second);
    public ResourceReferenceBase CreateMerged(ResourceReferenceBase first, ResourceReferenceBase second) => new CombinedPredicate(first, second);
}
/// <summary>
/// Holds two strings, fixed at construction, for derived reference types.
/// </summary>
internal abstract class TwoPartItem : ResourceReferenceBase
{
    private string primary;
    private string secondary;
    protected TwoPartItem(string primary, string secondary)
    {
        this.primary = primary;
        this.secondary = secondary;
    }
    public string GetPrimary() => this.primary;
    public string GetSecondary() => this.secondary;
}
internal sealed class EntryWriter
{
    private BigEndianWriter writer;
    public EntryWriter(BigEndianWriter writer)
    {
        this.writer = writer;
    }
    /// <summary>
    /// Seeks to position and writes the count from bpii() as a 16-bit value. When the count is
    /// positive, it then writes the width byte from bpik() and count+1 values from bpim(), each
    /// written at that width, followed by every byte from bpio(). For example, a count of 2 writes
    /// three values.
    /// </summary>
    internal void WriteEntries(Corner entry, long position)
    {
        this.writer.Seek(position);
        this.writer.WriteUInt16Alternate((ushort)entry.bpii());
        if (entry.bpii() > 0)
        {
            this.writer.WriteUInt8(entry.bpik());
            for (int i = 0; i <= entry.bpii(); i++)
            {
                this.writer.WriteInt32Sized(entry.bpik(), entry.bpim()[i]);
            }
            for (int j = 0; j < entry.bpio().Length; j++)
            {
                this.writer.WriteByte(entry.bpio()[j]);
            }
        }
    }
}
/// <summary>
/// A mutable record descriptor. Payload starts as a new ipy rather than null; offset and size start
/// at zero.
/// </summary>
internal sealed class RecordHeader2
{
    private long offset;
    private string name;
    private ipy payload;
    private long size;
    public RecordHeader2()
    {
        this.payload = new ipy();
    }
    public long GetOffset() => this.offset;
    public void SetOffset(long offset)
    {
        this.offset = offset;
    }
    public string GetName() => this.name;
    public void SetName(string name)
    {
        this.name = name;
    }
    public ipy GetPayload() => this.payload;
    public void SetPayload(ipy payload)
    {
        this.payload = payload;
    }
    public long GetSize() => this.size;
    public void SetSize(long size)
    {
        this.size = size;
    }
}
[TagAttribute]
internal sealed class BlockRepresentationRegistration : EntityWithChildren
{
    /// <summary>
    /// Sets the object type, then registers columns for group codes 70 and 340 under the same
    /// decoded string.
    /// </summary>
    public BlockRepresentationRegistration()
    {
        SetStyleRef(ObjectType.ACDB_BLOCKREPRESENTATION_DATA);
        ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad070, this, StringDecoder.DecodeString(312961712));
        ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad340, this, StringDecoder.DecodeString(312961712));
    }
}
[TagAttribute]
internal abstract class ObjectContainer : DwgObjectBase
{
    private List<DatabaseObject> childObjects;
    private AcdsRecordKind typeName;
    public ObjectContainer()
    {
        this.childObjects = new List<DatabaseObject>();
    }
    /// <summary>
    /// The setter also writes the value's string form into bhdi.Value, so the two stay in step
    /// whenever this property is set.
    /// </summary>
    public AcdsRecordKind TypeName
    {
        get => this.typeName;
        internal set
        {
            this.bhdi.Value = value.ToString();
            this.typeName = value;
        }
    }
    public List<DatabaseObject> ChildObjects
    {
        get => this.childObjects;
        set
        {
            this.childObjects = value;
        }
    }
    /// <summary>
    /// Copies the typeName field directly, so the bhdi.Value update done by the TypeName setter is
    /// not repeated here.
    /// </summary>
    internal override void CopyFrom(DxfObject source)
    {
        ObjectContainer other;
        base.CopyFrom(source);
        if ((other = source as ObjectContainer) != null)
        {
            this.typeName = other.typeName;
        }
    }
    /// <summary>
    /// Loads current's bindings under name. If replacement has no bindings, it gets new ones with
    /// current's binding types, holding replacement's own X and Y values. The replacement then
    /// takes current's place and is saved under name.
    /// </summary>
    internal void Reposition(ref BindablePoint current, BindablePoint replacement, string name)
    {
        current.LoadFrom(name, this);
        if (replacement.GetXBinding() == null)
        {
            double x = replacement.X;
            double y = replacement.Y;
            replacement.SetXBinding(new DoubleProperty(current.GetXBinding().Type));
            replacement.SetYBinding(new DoubleProperty(current.GetYBinding().Type));
            replacement.GetXBinding().Value = x;
            replacement.GetYBinding().Value = y;
        }
        current = replacement;
        replacement.SaveTo(name, this);
    }
    /// <summary>
    /// Does the same as the two-coordinate overload, with Z carried in the backing value.
    /// </summary>
    internal void Reposition(ref Vector3D current, Vector3D replacement, string name)
    {
        current.LoadFrom(name, this);
        if (replacement.GetXBinding() == null)
        {
            double x = replacement.X;
            double y = replacement.Y;
            double z = replacement.Z;
            replacement.SetXBinding(new DoubleProperty(current.GetXBinding().Type));
            replacement.SetYBinding(new DoubleProperty(current.GetYBinding().Type));
            replacement.SetBackingValue(new DoubleProperty(current.GetBackingValue().Type));
            replacement.GetXBinding().Value = x;
            replacement.GetYBinding().Value = y;
            replacement.GetBackingValue().Value = z;
        }
        current = replacement;
        replacement.SaveTo(name, this);
    }
    /// <summary>
    /// Swaps in the replacement without creating bindings for it; the replacement is saved under
    /// name as it is.
    /// </summary>
    internal void Reposition(ref DualDimension current, DualDimension replacement, string name)
    {
        current.LoadBindings(name, this);
        current = replacement;
        replacement.SaveBindings(name, this);
    }
}
[TagAttribute]
internal sealed class IntPairRecord : BinaryBufferReader
{
    private int firstValue;
    private int secondValue;
    public IntPairRecord(byte[] data) : base(data)
    {
        SetOwner(ParameterKind.IntPair);
    }
    public int GetFirstValue() => this.firstValue;
    public void SetFirstValue(int value)
    {
        this.firstValue = value;
    }
    public int GetSecondValue() => this.secondValue;
    public void SetSecondValue(int value)
    {
        this.secondValue = value;
    }
    /// <summary>
    /// Reads two 32-bit integers from the buffer, first value then second, so the order of these
    /// calls matches the data layout.
    /// </summary>
    public override void ResetState()
    {
        this.SetFirstValue(ReadInt32());
        this.SetSecondValue(ReadInt32());
    }
}
[TagAttribute]
internal sealed class BinaryValue : CadAttribute
{
    private byte[] data;
    /// <summary>
    /// Copies the first length bytes of source. Source must hold at least length bytes.
    /// </summary>
    public BinaryValue(AttributeKind kind, int code, byte[] source, int length) : base(kind, code, (string)null)
    {
        this.data = new byte[length];
        Buffer.BlockCopy(source, 0, this.data, 0, length);
    }
    public BinaryValue(AttributeKind kind, int code, string value) : base(kind, code, value)
    {
        this.data = null;
    }
    public byte[] GetData() => this.data;
    public void SetData(byte[] data)
    {
        this.data = data;
    }
    public override byte[] GetBytesValue() => this.data;
    /// <summary>
    /// These getters read from the start of data. They fail when data is null, as after the string
    /// constructor, or when data is shorter than the value being read.
    /// </summary>
    public override bool GetBoolValue() => this.data[0] != 0;
    public override short __n57badb53a63ce31ead99e57e() => BitConverter.ToInt16(this.data, 0);
    public override int GetIntValue() => BitConverter.ToInt32(this.data, 0);
    public override long __nb090904451cb615b690ccefd() => BitConverter.ToInt64(this.data, 0);
    public override double GetDoubleValue() => BitConverter.ToDouble(this.data, 0);
    /// <summary>
    /// Casts other to BinaryValue, so an attribute of another type throws InvalidCastException.
    /// Equal requires both equal bytes and base equality.
    /// </summary>
    public override bool IsSameAs(CadAttribute other)
    {
        BinaryValue binaryValue = (BinaryValue)other;
        return this.DataEquals(binaryValue) && base.IsSameAs(other);
    }
    private bool DataEquals(BinaryValue other)
    {
        if (this.data == null && other.data == null)
        {
            return true;
        }
        // After the both-null case, the XOR is true when exactly one array is null. It
        // short-circuits before Length is read, so no null array is dereferenced. For example,
        // {1,2} against {1,3} reaches the loop and differs at index 1.
        if (this.data == null ^ other.data == null || this.data.Length != other.data.Length)
        {
            return false;
        }
        for (int i = 0; i < this.data.Length; i++)
        {
            if (this.data[i] != other.data[i])
            {
                return false;
            }
        }
        return true;
    }
}
/// <summary>
/// Opt-in serialization means only the applicability checker and Context are written to JSON.
/// </summary>
[Newtonsoft.Json.JsonObjectAttribute(Newtonsoft.Json.MemberSerialization.OptIn)]
internal abstract class OperationBase
{
    [Newtonsoft.Json.JsonPropertyAttribute]
    private EntryFilter2 applicabilityChecker;
    private PostScriptContext context;
    protected OperationBase(EntryFilter2 applicabilityChecker)
    {
        this.applicabilityChecker = applicabilityChecker;
    }
    [Newtonsoft.Json.JsonPropertyAttribute]
    public PostScriptContext Context
    {
        get => this.context;
        private set
        {
            this.context = value;
        }
    }
    /// <summary>
    /// These accessors forward to Context. They throw until Context has been assigned by the method
    /// that takes a PostScriptContext.
    /// </summary>
    public PostScriptParser GetInterpreter() => this.Context.Interpreter;
    public ScopeStack GetDictionaries() => this.Context.Dictionaries;
    public ObjectStack GetOperands() => this.Context.Operands;
    public jxk GetResources() => this.Context.Resources;
    public PropertyDictionary GetInternalDictionary() => this.Context.InternalDictionary;
    public GraphicsState5 GetPsState() => this.Context.PsState;
    public void SetPsState(GraphicsState5 state)
    {
        this.Context.PsState = state;
    }
    public virtual void __n00140821cb8d368d4e7bade7(PostScriptContext context)
    {
        if (context == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312949541));
        }
        this.Context = context;
    }
    /// <summary>
    /// Rejects a null or empty name, then lets the checker decide using the name and the current
    /// operand stack.
    /// </summary>
    public bool IsApplicable(string name)
    {
        if (string.IsNullOrEmpty(name))
        {
            throw new ArgumentException(StringDecoder.DecodeString(312945362));
        }
        return this.applicabilityChecker.MatchesEntry(name, this.GetOperands());
    }
}
internal sealed class EmfPlusBitmapSource : IRegionInvalidator, IDisposable
{
    private readonly RasterImage rasterImage;
    private readonly EmfPlusBitmap bitmap;
    private readonly RectangleF bounds;
    /// <summary>
    /// The raster image size is the bounds truncated to whole pixels.
    /// </summary>
    public EmfPlusBitmapSource(EmfPlusBitmap bitmap, RectangleF bounds)
    {
        this.rasterImage = new CachedRasterImage2(null, (int)bounds.Width, (int)bounds.Height);
        this.bounds = bounds;
        this.bitmap = bitmap;
    }
    public RasterImage GetRasterImage() => this.rasterImage;
    /// <summary>
    /// Builds ARGB pixels for the rectangle and saves them into the raster image. Rows are assumed
    /// to be exactly bounds.Width pixels wide, with no padding.
    /// </summary>
    public void __ncde202f9ef21f9d6f31775b1(Rectangle rectangle)
    {
        int offset;
        byte[] data;
        int index;
        int[] pixels = new int[rectangle.Width * rectangle.Height];
        index = 0;
        EmfPlusPixelFormat format = this.bitmap.PixelFormat;
        int bytesPerPixel = format == EmfPlusPixelFormat.PixelFormat24bppRGB ? 3 : 4;
        // For example, width 10 at 3 bytes per pixel with a rectangle at (2,3) and width 4 starts
        // at byte 90 and skips 6 bytes on the left and 12 on the right. Each row then advances
        // 6+12+12=30 bytes, which is one full row.
        offset = rectangle.Y * (int)this.bounds.Width * bytesPerPixel;
        int leftSkip = rectangle.X * bytesPerPixel;
        int rightSkip = ((int)this.bounds.Width - rectangle.Width - rectangle.X) * bytesPerPixel;
        data = ((EmfPlusBitmapData)this.bitmap.BitmapData).PixelData;
        if (format != EmfPlusPixelFormat.PixelFormat24bppRGB)
        {
            switch (format)
            {
                case EmfPlusPixelFormat.PixelFormat32bppRGB:
                {
                    for (int i = 0; i < rectangle.Height; i++)
                    {
                        offset += leftSkip;
                        for (int j = 0; j < rectangle.Width; j++)
                        {
                            int blue = data[offset++];
                            int green = data[offset++];
                            int red = data[offset++];
                            offset++;
                            // The constant sets alpha to 0xFF; the fourth byte of each pixel is
                            // skipped.
                            int pixel = -16777216 | red << 16 | green << 8 | blue;
                            pixels[index++] = pixel;
                        }
                        offset += rightSkip;
                    }
                    break;
                }
                case EmfPlusPixelFormat.PixelFormat32bppARGB:
                {
                    for (int i = 0; i < rectangle.Height; i++)
                    {
                        offset += leftSkip;
                        for (int j = 0; j < rectangle.Width; j++)
                        {
                            int blue = data[offset++];
                            int green = data[offset++];
                            int red = data[offset++];
                            // Here the fourth byte is used as alpha.
                            int pixel = data[offset++] << 24 | red << 16 | green << 8 | blue;
                            pixels[index++] = pixel;
                        }
                        offset += rightSkip;
                    }
                    break;
                }
                default:
                    // Formats other than these three return without saving, so the raster image is
                    // left unchanged.
                    return;
            }
        }
        else
        {
            for (int i = 0; i < rectangle.Height; i++)
            {
                offset += leftSkip;
                for (int j = 0; j < rectangle.Width; j++)
                {
                    // In this format the bytes are taken in blue, green, red order, and alpha is
                    // forced opaque.
                    int blue = data[offset++];
                    int green = data[offset++];
                    int red = data[offset++];
                    int pixel = -16777216 | red << 16 | green << 8 | blue;
                    pixels[index++] = pixel;
                }
                offset += rightSkip;
            }
        }
        // Writes the decoded pixels into the same rectangle of the cached image.
        this.rasterImage.SaveArgb32Pixels(rectangle, pixels);
    }
    /// <summary>
    /// Disposes only the raster image; the EMF+ bitmap is not disposed here.
    /// </summary>
    public void Dispose()
    {
        if (this.rasterImage != null)
        {
            this.rasterImage.Dispose();
        }
    }
}
/// <summary>
/// Holds a source, a target and two lists, all null until set. Each private object-typed accessor
/// casts to the field's type, so a value of the wrong type throws InvalidCastException.
/// </summary>
internal sealed class ConnectedNode : ElementContainer
{
    private TextHolder2 source;
    private NumberListHolder target;
    private List<double> values;
    private List<ConnectedNode> children;
    public TextHolder2 GetSource() => this.source;
    public void SetSource(TextHolder2 source)
    {
        this.source = source;
    }
    public NumberListHolder GetTarget() => this.target;
    public void SetTarget(NumberListHolder target)
    {
        this.target = target;
    }
    public List<double> GetValues() => this.values;
    public void SetValues(List<double> values)
    {
        this.values = values;
    }
    public List<ConnectedNode> GetChildren() => this.children;
    public void SetChildren(List<ConnectedNode> children)
    {
        this.children = children;
    }
    private object GetSourceObject() => this.GetSource();
    private void SetSourceObject(object value)
    {
        this.SetSource((TextHolder2)value);
    }
    private object GetTargetObject() => this.GetTarget();
    private void SetTargetObject(object value)
    {
        this.SetTarget((NumberListHolder)value);
    }
    private object GetValuesObject() => this.GetValues();
    private void SetValuesObject(object value)
    {
        this.SetValues((List<double>)value);
    }
    private object GetChildrenObject() => this.GetChildren();
    private void SetChildrenObject(object value)
    {
        this.SetChildren((List<ConnectedNode>)value);
    }
}
