/*
 * Holds pieces used to write and replay drawing records. HeaderWriter serializes an ArrowSettings
 * record field by field, and ContentRenderer2 selects an object in a device context's object
 * table. ShapeRendererBase is the shared replay engine. Initialize fills its object table by
 * format, creates the canvas state, a save stack and page-sized bounds, and then calls the derived
 * Build. Its protected helpers either update that state and rebuild its content transform, or pass
 * transformed rectangles and points on to the visitor. IndexedRange reads a list of 16-bit codes
 * from its record body.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

internal sealed class HeaderWriter : EntityWriter4
{
    /// <summary>
    /// Fields are written in a fixed order that any reader must follow. The method returns true in
    /// every case that does not throw.
    /// </summary>
    internal override bool WriteContent(ShapeRecord5 record, Stream stream)
    {
        ArrowSettings settings = (ArrowSettings)record;
        BinaryWriter writer = new BinaryWriter(stream);
        // The handle data is turned into an opcode through RasterOpCodes before it is written.
        writer.Write(RasterOpCodes.GetCode(settings.GetHandleData()));
        // The fill value is narrowed to 16 bits.
        writer.Write((ushort)settings.GetFill());
        writer.Write(settings.GetStartX());
        writer.Write(settings.GetStartY());
        writer.Write(settings.GetFirstCode());
        writer.Write(settings.GetSecondCode());
        writer.Write(settings.GetEndX());
        writer.Write(settings.GetEndY());
        writer.Write(settings.GetThirdCode());
        writer.Write(settings.GetFourthCode());
        // The outline follows the fixed fields and is written by BlockEntry.
        new BlockEntry().WriteItem(writer, settings.GetOutline());
        return true;
    }
}

internal sealed class ItemHolder2 : ShapeRecord5
{
	private short level;
	private CodecVariant item;
	internal CodecVariant GetItem() { return this.item; }
	internal void SetItem(CodecVariant value) { this.item = value; }
	internal short GetLevel() { return this.level; }
	internal void SetLevel(short value) { this.level = value; }
}

internal sealed class ContentRenderer2 : ArrayWriterBase
{
    /// <summary>
    /// The key must be a QuadKey; any other type makes the cast throw InvalidCastException.
    /// </summary>
    internal override void Apply(FileCacheKey key, DeviceContext context)
    {
        QuadKey quadKey = (QuadKey)key;
        context.GetObjectTable().SelectObject(quadKey.GetFirst());
    }
}

/// <summary>
/// Represents an abstract base renderer that keeps the current bounds and state, saves and restores them on a stack,
/// and fills the object table used while replaying records.
/// </summary>
internal abstract class ShapeRendererBase
{
    private CadFileReader reader;
    protected RenderingVisitor visitor;
    private CanvasState state;
    /// <summary>
    /// Holds bounds and state in pairs, with bounds pushed first, so every PopState must pop them
    /// in reverse order.
    /// </summary>
    private Stack stateStack;
    /// <summary>
    /// For stock formats, the table positions follow the order of the calls in AddStockObjects.
    /// </summary>
    private HandleTable3 objects;
    /// <summary>
    /// Is meant to be set by the derived Build; Initialize reports it through its BoolState
    /// argument.
    /// </summary>
    protected bool Initialized;
    [Portable(true)]
    protected abstract void Build();

    /// <summary>
    /// SetStyle replaces only the origin and SetOffset replaces only the size.
    /// </summary>
    private FloatRect bounds = FloatRect.Empty;
    private Offset2D paint = Offset2D.Zero;

    protected ShapeRendererBase() { }
	/// <summary>
	/// Creates the renderer for the given format.
	/// </summary>
	/// <param name="type">The format to render.</param>
	/// <returns>The renderer for the format.</returns>
	/// <exception cref="InvalidOperationException">Thrown for unsupported formats.</exception>
    internal static ShapeRendererBase CreateRenderer(CadFormat type)
    {
        // NV20 and NV30 use RecordStreamParser; ANGLE, Internal and NV40 use CommandReplayer.
        // Initialize splits the formats into the same two groups to choose how the object table is
        // filled.
        switch(type)
        {
            case CadFormat.HighQualityNV20:
            case CadFormat.HighQualityNV30:
                return new RecordStreamParser();
            case CadFormat.HighQualityANGLE:
            case CadFormat.HighQualityInternal:
            case CadFormat.HighQualityNV40:
                return new CommandReplayer();
            default:
                throw new InvalidOperationException("This graphics type has not supported by library.");
        }
    }
    /// <summary>
    /// Initializes the renderer with the owning object and the visitor, fills the object table,
    /// creates the state and an empty state stack, builds the renderer and reports whether it was initialized.
    /// </summary>
    /// <param name="owningObject">The object that owns the renderer.</param>
    /// <param name="drawableObject">The visitor that receives the rendered output.</param>
    internal void Initialize(CadFileReader owningObject, RenderingVisitor drawableObject) { Initialize(owningObject, drawableObject, new BoolState()); }
    internal void Initialize(CadFileReader owningObject, RenderingVisitor drawableObject, BoolState ass)
    {
        this.reader = owningObject;
        this.visitor = drawableObject;
        switch(reader.GetFormat())
        {
            case CadFormat.HighQualityNV20:
            case CadFormat.HighQualityNV30:
                // One null placeholder is added per reader object, so the object indices from the
                // file line up with the table slots.
                this.objects = new HandleTable3(false);
                AddEmptyEntries();
                break;
            case CadFormat.HighQualityInternal:
            case CadFormat.HighQualityANGLE:
            case CadFormat.HighQualityNV40:
                this.objects = new HandleTable3(true);
                AddStockObjects();
                break;
            default:
            throw new InvalidOperationException("This graphics type has not supported by library.");
        }
        this.state = new CanvasState(this);
        this.stateStack = new Stack();

        // Bounds start at the origin with the reader's page size.
        bounds = new FloatRect(Offset2D.Zero, CadFileReader.GetPageSize());

        // Only NV20 skips the begin-document notification.
        if (reader.GetFormat() != CadFormat.HighQualityNV20)
            if (visitor != null)
                visitor.OnBeginDocument();

        // Build runs last, so derived classes can use the table, state, stack and bounds.
        this.Build();
        ass.SetFlag(this.IsInitialized());
    }
    void AddEmptyEntries()
    {
        for (uint i = 0; i < this.reader.GetObjectCount(); i++)
        {
            this.objects.Add(null);
        }
    }
	/// <summary>
	/// Saves the current bounds and state.
	/// </summary>
    internal void PushState()
    {
        // The pushed state instance stays on the stack while work continues on the value returned
        // by Clone. Popping an empty stack throws InvalidOperationException.
        this.stateStack.Push(this.bounds);
        this.stateStack.Push(this.state);
        this.state = this.state.Clone();
        this.visitor.OnEndDocument();
    }
	/// <summary>
	/// Restores the last saved state and bounds.
	/// </summary>
    internal void PopState()
    {
        this.visitor.OnBeginScope();
        this.state = (CanvasState)this.stateStack.Pop();
        this.bounds = (FloatRect)this.stateStack.Pop();
    }
    internal void SetStyle(Offset2D cr) { this.bounds = new FloatRect(cr.GetX(), cr.GetY(), this.bounds.GetWidth(), this.bounds.GetHeight()); }
    internal void SetOffset(FloatPoint pt) { this.bounds = new FloatRect(this.bounds.GetX(), this.bounds.GetY(), pt.GetX(), pt.GetY()); }
    private void AddBrush(ArgbColor3 color)
    {
        TileRecord c = new TileRecord();
        // Transparent becomes a Null-kind entry rather than a colour, so it still takes up a table
        // slot.
        if (color == ArgbColor3.Transparent)
        {
            c.SetKind(EntryFlags.Null);
        }
        else
        {
            c.SetLayout(color);
        }
        this.objects.Add(c);
    }
    private void AddPen(ArgbColor3 color)
    {
        PenDescriptor newBrush = new PenDescriptor();
        if (color == ArgbColor3.Transparent)
        {
            newBrush.SetPenFlags(PenFlags.Null);
        }
        else
        {
            newBrush.SetBrushStyle(color);
        }
        this.objects.Add(newBrush);
    }
    private void AddFont(string font)
    {
        TextStyle2 newFont = new TextStyle2();
        newFont.SetTypeface(font);
        this.objects.Add(newFont);
    }
    private void AddFormat()
    {
        ValueHolder3 format = new ValueHolder3();
        this.objects.Add(format);
    }
    /// <summary>
    /// Adds 20 entries in this order: brushes 0 to 5 (white, silver, gray, dark gray 64/64/64,
    /// black, null), pens 6 to 9 (white, black, null, null), fonts 10 to 14, SymbolTable2 at 15,
    /// fonts 16 and 17, and formats 18 and 19. Changing the order shifts every index after it.
    /// </summary>
    private void AddStockObjects()
    {
        this.AddBrush(ArgbColor3.White);
        this.AddBrush(ArgbColor3.Silver);
        this.AddBrush(ArgbColor3.Gray);
        this.AddBrush(new ArgbColor3(64, 64, 64));
        this.AddBrush(ArgbColor3.Black);
        this.AddBrush(ArgbColor3.Transparent);
        this.AddPen(ArgbColor3.White);
        this.AddPen(ArgbColor3.Black);
        this.AddPen(ArgbColor3.Transparent);
        this.AddPen(ArgbColor3.Transparent);
        this.AddFont("Arial");
        this.AddFont("Times New Roman");
        this.AddFont("Arial");
        this.AddFont("Comic Sans MS");
        this.AddFont("Arial");
        this.objects.Add(new SymbolTable2());
        this.AddFont("Arial");
        this.AddFont("Arial");
        this.AddFormat();
        this.AddFormat();
	}
    internal CadFileReader GetContext() { return reader; }
    internal CanvasState GetState() { return this.state; }
    internal FloatRect GetBounds() { return this.bounds; }
    protected void ApplyClip(FloatRect rc)
    {
        this.visitor.OnBeginElement(this.TransformRect(rc));
    }
    protected void ApplyRect(FloatRect rc)
    {
        this.visitor.OnEndElement(this.TransformRect(rc));
    }
    /// <summary>
    /// The point is scaled by the display transform's X and Y scale before it is applied as a
    /// translation to the clip geometry.
    /// </summary>
    protected void ApplyScaledPoint(FloatPoint pt)
    {
        StoreHandle matrix = this.GetState().GetClipGeometry();
        matrix.Translate((float)(pt.GetX() * this.GetState().GetDisplayTransform().GetScaleX()),
            (float)(pt.GetY() * this.GetState().GetDisplayTransform().GetScaleY()));
    }
    protected void SetPenColor(ArgbColor3 newBrushColor)
    {
        this.GetState().SetPrimaryColor(newBrushColor);
    }
    protected void ApplyTextFormat(pwo newBrush)
    {
        this.GetState().SetZoomLevel(newBrush);
        this.GetState().RebuildContentTransform();
    }
    /// <summary>
    /// Each setter in this group changes one state value and then rebuilds the content transform so
    /// later drawing uses it.
    /// </summary>
    protected void ApplyStyle(Offset2D pen)
    {
        this.GetState().SetAnchor(pen);
        this.GetState().RebuildContentTransform();
    }
    protected void ApplyTransform(FloatPoint pos)
    {
        this.GetState().SetCustomExtent(pos);
        this.GetState().RebuildContentTransform();
    }
    protected void CommitStyle(Offset2D cr)
    {
        this.SetStyle(cr);
        this.GetState().RebuildContentTransform();
    }
    protected void CommitOffset(FloatPoint pt)
    {
        this.SetOffset(pt);
        this.GetState().RebuildContentTransform();
    }
    protected void AddCommand(IConfigurable cap)
    {
        this.GetCommands().Add(cap);
    }
    protected void SetOpacity(int width)
    {
        this.GetState().LoadItem(width);
    }
    /// <summary>
    /// This removes the entry for the given value from the object table; it does not add one.
    /// </summary>
    protected void AddIntCommand(int wrapMode)
    {
        this.GetCommands().Remove(wrapMode);
    }
    protected void ApplyPath(sxx ss)
    {
        this.GetState().SetMode(ss);
    }
    protected void SetFillColor(ArgbColor3 newBackgroundColor)
    {
        this.GetState().SetSecondaryColor(newBackgroundColor);
    }
    protected void SetImage(tci alignment)
    {
        this.GetState().SetSnapFlags(alignment);
    }
    /// <summary>
    /// Stores the position as the current paint point and hides the visitor; ApplyFinalStyle visits
    /// the point before storing it.
    /// </summary>
    protected void FinishStyle(Offset2D cr)
    {
        this.SetPaint(cr);
        this.visitor.SetVisible(false);
    }
    protected void ApplyFinalStyle(Offset2D cr)
    {
        this.visitor.VisitPoint(cr);
        this.SetPaint(cr);
    }
    protected void ApplyBoundsFinal(FloatRect rc)
    {
        this.visitor.VisitSolid(rc);
    }
    internal Offset2D GetPaint() { return this.paint; }
    internal void SetPaint(Offset2D value) { this.paint = value; }
    internal HandleTable3 GetCommands() { return this.objects; }
    /// <summary>
    /// Only Alternate and Winding are mapped; any other value throws.
    /// </summary>
    internal static PolygonFillMode ConvertFillMode(kaz m)
    {
        switch(m)
        {
            case kaz.Alternate:
                return PolygonFillMode.Alternate;
            case kaz.Winding:
                return PolygonFillMode.Winding;
            default:
                throw new InvalidOperationException(string.Format("Invalid switch on argument \"{0}\".", m));
        }
    }
    /// <summary>
    /// Only two corners are transformed, the top-left and the bottom-right, and the result is
    /// rebuilt from them. For example, rc (10, 20, 30, 40) sends the points (10, 20) and (40, 60).
    /// </summary>
    private FloatRect TransformRect(FloatRect rc)
    {
        Vector3D2[] pts = new Vector3D2[] { new Vector3D2(rc.GetX(), rc.GetY()), new Vector3D2(rc.GetX() + rc.GetWidth(), rc.GetY() + rc.GetHeight()) };
        GetState().GetDisplayTransform().TransformPoints(pts);
        return FloatRect.FromLTRB((float)pts[0].GetX(), (float)pts[0].GetY(), (float)pts[1].GetX(), (float)pts[1].GetY());
    }
	/// <summary>
	/// Sets the offset and the scale from the point and rebuilds the content transform.
	/// </summary>
	/// <param name="pt">The point that gives the offset and the scale.</param>
	protected void ApplyTranslation(FloatPoint pt)
    {
        // The same point becomes both the bounds size and the state scale.
        FloatPoint ps = pt;
        this.SetOffset(ps);
        this.GetState().SetScale(ps);
        this.GetState().RebuildContentTransform();
    }
    internal bool IsInitialized() { return this.Initialized; }
}

internal sealed class IndexedRange : DwfRecordBase
{
    private List<ushort> codes = new List<ushort>();
    internal IndexedRange(long offset, long length) : base(offset, length) { }
	/// <summary>
	/// Gets the number of codes read.
	/// </summary>
	/// <returns>The number of codes.</returns>
    public int GetCodeCount() { return this.codes.Count; }
	/// <summary>
	/// Returns the codes read as an array.
	/// </summary>
	/// <returns>An array that holds the codes.</returns>
    public ushort[] GetCodes() { return this.codes.ToArray(); }
	/// <summary>
	/// Reads the list of codes from the stream.
	/// </summary>
    internal override void ReadBody(BinaryStreamReader3 reader)
    {
        // Seeking to BodyPosition first makes the read independent of where the stream was, and
        // the result replaces any earlier list.
        reader.SetPosition(BodyPosition);
        codes = DwfRecordBase.ReadShortList(reader);
    }
};
