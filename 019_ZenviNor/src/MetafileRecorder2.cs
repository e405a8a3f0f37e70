/*
 * Records drawing calls from the CanvasRendererBase overrides as an ordered sequence of record
 * objects in records, and CreateRenderer hands those records to a CachedRasterImage built over the
 * same header. Graphics objects such as pens, brushes, fonts, images and text objects are appended
 * as records tagged with an object index. The objects dictionary maps each index to the first
 * CountSource record that used it. SetFontSize selects an object: four reserved indexes create a
 * stock pen or brush, and any other index is looked up and remembered as the current pen, brush or
 * font. Reset must run before recording, because it creates both collections; the constructor
 * calls it.
 */
using System;
using System.Collections.Generic;
using ZenviNor;

internal sealed class MetafileRecorder2 : CanvasRendererBase
{
    #region Fields
    private readonly BitmapHeader6 header;
    private ItemCollection7 records;
    /// <summary>
    /// Holds only the first CountSource added for each index; later records with the same index
    /// stay in records but are never returned by FindObject.
    /// </summary>
    private Dictionary<int, CountSource> objects;
    private Rectangle bounds;
    /// <summary>
    /// These three indexes get starting values in Reset and change only through SetFontSize;
    /// DrawText and DrawString read currentFontIndex.
    /// </summary>
    private int currentBrushIndex;
    private int currentPenIndex;
    private int currentFontIndex;
    /// <summary>
    /// Set only by ApplyTransform and dereferenced by BeginPath and EndPath, so ApplyTransform must
    /// be called before either of them.
    /// </summary>
    private GraphicGroup currentPath;
    #endregion

    #region Constructors
    internal MetafileRecorder2(Rectangle rectangle, int dpi)
    {
        header = new BitmapHeader6(rectangle.Width, rectangle.Height);
        // A dpi of 0 falls back to 96 as the scale divisor; the bounds are then scaled from the
        // rectangle using that divisor.
        header.GetViewport().SetScaleDivisor(dpi == 0 ? 96 : dpi);
        header.GetViewport().SetBounds(header.GetViewport().ScaleToInt(rectangle));
        ViewportState2 viewport = header.GetViewport();
        viewport.SetSize(header.GetViewport().GetBounds().Size);
        // Reset writes an extent record from the viewport size, so it has to run after SetSize.
        Reset();
    }
    #endregion

    #region Additional Methods
    internal Size GetCanvasSize()
    {
        // Returns the scaled bounds size, not the size of the rectangle passed to the constructor.
        return header.GetViewport().GetBounds().Size;
    }

    /// <summary>
    /// Each object-creating method wraps its argument in a record tagged with index and appends it
    /// through AddRecord, which maps it only if it is a CountSource whose index is not yet taken.
    /// </summary>
    public ZbdHolder CreatePenObject(RenderContext3 pen, int index)
    {
        ZbdHolder holder = new ZbdHolder();
        holder.Payload(pen);
        holder.SetObjectIndex(index);
        AddRecord(holder);
        return holder;
    }

    public void AddTextObject(Brush2 brush, StreamBundle data, int index)
    {
        ToolContext context = new ToolContext();
        context.SetSecond((ChunkFlags)brush);
        context.SetThird(data);
        context.SetFirst((ColorValue3)5);
        context.SetObjectIndex(index);
        AddRecord(context);
    }

    public SettingsHolder3 CreateBrushObject(AbstractIndexedEntity brush, int index)
    {
        // A brush of size 0 is given the ElementNode2 value 5 before it is wrapped, the same value
        // CreateEmptyBrush sets. A brush that is not a PointMarker is stored as null by the as
        // cast.
        if (brush.GetSize() == 0)
        {
            brush.SetIndex((ElementNode2)5);
        }
        SettingsHolder3 holder = new SettingsHolder3();
        holder.SetSettings(brush as PointMarker);
        holder.SetObjectIndex(index);
        AddRecord(holder);
        return holder;
    }

    public void CreateFontObject(ImageDescriptor font, int index)
    {
        ScriptState state = new ScriptState();
        state.SetContext(font);
        state.SetObjectIndex(index);
        AddRecord(state);
    }

    public void CreateImageObject(ShapeRecord3 image, int index)
    {
        ResourceHolder8 holder = new ResourceHolder8();
        holder.SetResource(image);
        holder.SetObjectIndex(index);
        AddRecord(holder);
    }

    public CachedRasterImage CreateRenderer()
    {
        // The renderer is built from the shared header and the records collection as it stands at
        // this call.
        CachedRasterImage image = new CachedRasterImage(header);
        image.SetSettings(records);
        return image;
    }

    public void AddRecord(Element5 record)
    {
        // Every record is appended in call order. Only CountSource records with an index not seen
        // before are mapped, so the first registration for an index wins.
        records.Add(record);
        CountSource source = record as CountSource;
        if (source != null && !objects.ContainsKey(source.GetObjectIndex()))
        {
            objects.Add(source.GetObjectIndex(), source);
        }
    }

    private CountSource FindObject(int index)
    {
        CountSource source;
        if (objects.TryGetValue(index, out source))
        {
            return source;
        }
        // Returns null for an index that was never registered.
        return null;
    }

    /// <summary>
    /// These four stock-object helpers serve the reserved indexes in SetFontSize. Each call appends
    /// a new record, but because AddRecord keeps the first entry per index, selecting the same
    /// index again adds records without changing the mapped one.
    /// </summary>
    private CountSource CreateEmptyBrush(int index)
    {
        PointMarker brush = new PointMarker();
        brush.SetLocation(Point.Empty);
        brush.SetColor(0);
        brush.SetIndex((ElementNode2)5);
        return CreateBrushObject(brush, index);
    }

    private CountSource CreateEmptyPen(int index)
    {
        RenderContext3 pen = new RenderContext3();
        pen.SetDepth(0);
        pen.SetState((ColorValue3)1);
        pen.SetTarget((BrushInfo)6);
        return CreatePenObject(pen, index);
    }

    private CountSource CreateBlackBrush(int index)
    {
        PointMarker brush = new PointMarker();
        brush.SetLocation(new Point(1, 1));
        brush.SetColor(Color.Black.ToArgb());
        brush.SetIndex((ElementNode2)0);
        return CreateBrushObject(brush, index);
    }

    private CountSource CreateWhitePen(int index)
    {
        RenderContext3 pen = new RenderContext3();
        pen.SetDepth(Color.White.ToArgb());
        pen.SetState((ColorValue3)0);
        return CreatePenObject(pen, index);
    }

    private void AddPolygons(Point[][] polygons)
    {
        // Skips empty input, so no empty polygon-set record is written.
        if (polygons.Length != 0)
        {
            PointSetData rec = new PointSetData();
            rec.SetPolygons(polygons);
            AddRecord(rec);
        }
    }
    #endregion

    #region Overrides
    public sealed override void Reset()
    {
        // The order matters: base state is reset first, then both collections are replaced, then a
        // fixed preamble of three setting records, a move to the origin and an extent of the
        // viewport size is written.
        base.Reset();
        records = new ItemCollection7();
        objects = new Dictionary<int, CountSource>();
        IndexedTarget fill = new IndexedTarget();
        fill.Target((FillRule)1);
        AddRecord(fill);
        LinkedItemHolder linked = new LinkedItemHolder();
        linked.SetLinkedItem((LinkedItem)24);
        AddRecord(linked);
        HandleHolder4 handle = new HandleHolder4();
        handle.SetHandle((ColorValue2)13);
        AddRecord(handle);
        MoveToPoint(0, 0);
        SetExtent(header.GetViewport().GetSize().Width, header.GetViewport().GetSize().Height);
        bounds = Rectangle.Empty;
        // These starting indexes are restored on every Reset, replacing any selection made before.
        currentBrushIndex = -2147483641;
        currentPenIndex = int.MinValue;
        currentFontIndex = -2147483635;
    }

    /// <summary>
    /// MoveToPoint, SetExtent, BeginFill and SetFillExtent each append one point record of a
    /// different type and do not move the cursor.
    /// </summary>
    public override void MoveToPoint(int x, int y)
    {
        SettingValue rec = new SettingValue();
        rec.SetLocation(new Point(x, y));
        AddRecord(rec);
    }

    public override void SetExtent(int x, int y)
    {
        ExtentPoint rec = new ExtentPoint();
        rec.SetLocation(new Point(x, y));
        AddRecord(rec);
    }

    public override void BeginFill(int x, int y)
    {
        ShapeReference rec = new ShapeReference();
        rec.SetLocation(new Point(x, y));
        AddRecord(rec);
    }

    public override void SetFillExtent(int x, int y)
    {
        ValueItem rec = new ValueItem();
        rec.SetLocation(new Point(x, y));
        AddRecord(rec);
    }

    /// <summary>
    /// MoveTo and LineTo record only the point; unlike ArcTo and FillCurve, they do not call
    /// SetCursor.
    /// </summary>
    public override void MoveTo(int x, int y)
    {
        PaintableShape rec = new PaintableShape();
        rec.SetLocation(new Point(x, y));
        AddRecord(rec);
    }

    public override void LineTo(int x, int y)
    {
        PointNode3 rec = new PointNode3();
        rec.SetLocation(new Point(x, y));
        AddRecord(rec);
    }

    public override void DrawRoundedRectangle(Rectangle rect, float w, float h)
    {
        Point p1, p2;
        // The endpoints come from ArcGeometry6 for rect, w and h. The record has the same type
        // ArcTo writes, but without the following move or cursor change.
        ArcGeometry6.GetArcEndpoints(rect, w, h, out p1, out p2);
        LineSegment3 rec = new LineSegment3();
        rec.SetArea(rect);
        rec.SetEnd(p2);
        rec.SetStart(p1);
        AddRecord(rec);
    }

    /// <summary>
    /// After the arc record, a move to the arc's end point is written and the cursor is set
    /// there, so the next segment continues from that point.
    /// </summary>
    public override void ArcTo(Rectangle rect, float w, float h)
    {
        Point p1, p2;
        ArcGeometry6.GetArcEndpoints(rect, w, h, out p1, out p2);
        LineSegment3 rec = new LineSegment3();
        rec.SetArea(rect);
        rec.SetEnd(p2);
        rec.SetStart(p1);
        AddRecord(rec);
        PaintableShape move = new PaintableShape();
        move.SetLocation(p2);
        AddRecord(move);
        SetCursor(p2);
    }

    public override void DrawRectangle(Rectangle rect)
    {
        RectangleElement2 rec = new RectangleElement2();
        rec.SetArea(rect);
        AddRecord(rec);
    }

    public override void FillRectangle(Rectangle rect, float w, float h)
    {
        Point p1, p2;
        // Writes an EdgePoints record, with the endpoints computed the same way as in
        // DrawRoundedRectangle.
        ArcGeometry6.GetArcEndpoints(rect, w, h, out p1, out p2);
        EdgePoints rec = new EdgePoints();
        rec.SetArea(rect);
        rec.SetEndPoint(p2);
        rec.SetStartPoint(p1);
        AddRecord(rec);
    }

    public override void DrawPolygon(Point[] pts, Rectangle bound)
    {
        PointRecord rec = new PointRecord();
        rec.SetPoints(pts);
        AddRecord(rec);
    }

    public override void FillPolygon(Point[] pts, Rectangle bound)
    {
        PointPrimitive2 rec = new PointPrimitive2();
        rec.SetAnchorPoints(pts);
        AddRecord(rec);
    }

    public override void DrawCurve(Point[] pts)
    {
        // Converts the points to floating point, flattens the curve with PathGeometry4, converts
        // back to integer points, and writes them through FillPolygon.
        pts = PointConverter2.ToPoint(PathGeometry4.FlattenCurve(PointConverter2.ToPointF(pts)));
        FillPolygon(pts, Rectangle.Empty);
    }

    public override void FillCurve(Point[] pts)
    {
        // Flattens the curve the same way as DrawCurve, then moves and sets the cursor to the last
        // flattened point. An empty result makes pts[pts.Length - 1] throw
        // IndexOutOfRangeException.
        pts = PointConverter2.ToPoint(PathGeometry4.FlattenCurve(PointConverter2.ToPointF(pts)));
        FillPolygon(pts, Rectangle.Empty);
        PaintableShape move = new PaintableShape();
        move.SetLocation(pts[pts.Length - 1]);
        AddRecord(move);
        SetCursor(pts[pts.Length - 1]);
    }

    public override void DrawPolygons(Point[][] pts, Rectangle bound)
    {
        PointSetData rec = new PointSetData();
        rec.SetPolygons(pts);
        AddRecord(rec);
    }

    public override void BeginPath()
    {
        // Closed children are gathered into one polygon-set record written after the loop, while
        // each open child is written at once through FillPolygon, so the open ones come first in
        // records. For example, children [closed A, open B, closed C] give a record for B, then
        // one set holding A and C.
        List<Point[]> closed = new List<Point[]>();
        for (int i = 0; i < currentPath.GetChildren().Length; i++)
        {
            CompositeShape shape = currentPath.GetChildren()[i];
            if (shape.IsClosed())
            {
                closed.Add(PathGeometry4.GetPoints(shape));
            }
            else
            {
                FillPolygon(PathGeometry4.GetPoints(shape), Rectangle.Empty);
            }
        }
        AddPolygons(closed.ToArray());
    }

    public override void EndPath()
    {
        // Puts every child, closed or open, into one polygon set in child order; with no children,
        // AddPolygons writes nothing.
        Point[][] polygons = new Point[currentPath.GetChildren().Length][];
        for (int i = 0; i < currentPath.GetChildren().Length; i++)
        {
            CompositeShape shape = currentPath.GetChildren()[i];
            polygons[i] = PathGeometry4.GetPoints(shape);
        }
        AddPolygons(polygons);
    }

    public override void ClipToRectangle(Rectangle rect)
    {
        RectangleHolder rec = new RectangleHolder();
        rec.SetArea(rect);
        AddRecord(rec);
    }

    public override void DrawText(string[] text, Point[] coords)
    {
        // The font is resolved once for the current font index. Each string then gets its own
        // record, with bounds from its measured size truncated to int; for example, 40.7 by 12.3
        // at (5, 5) gives (5, 5, 40, 12). coords needs at least as many items as text.
        TextFont2 font = FontExtensions.ToFont((ImageDescriptor)GetKey(currentFontIndex));
        for (int i = 0; i < text.Length; i++)
        {
            FloatPoint size = font.MeasureSize(text[i]);
            Rectangle coordinate = new Rectangle(coords[i].X, coords[i].Y, (int)size.GetX(), (int)size.GetY());
            ElementProperties rec = new ElementProperties();
            rec.SetLabel(text[i]);
            rec.SetLocation(coords[i]);
            rec.SetBounds(coordinate);
            AddRecord(rec);
        }
    }

    public override void DrawString(string text, Point coords, float angle)
    {
        ElementProperties rec = new ElementProperties();
        rec.SetLabel(text);
        rec.SetLocation(coords);
        ImageDescriptor fontInfo = (ImageDescriptor)GetKey(currentFontIndex);
        // The angle times ten is rounded with Math.Round, which rounds halves to even, and written
        // into the font descriptor's height before measuring. For example, angle 1.25 gives 12.5,
        // which becomes 12.
        fontInfo.SetHeight((int)Math.Round((double)(angle * 10f)));
        FloatPoint size = FontExtensions.ToFont(fontInfo).MeasureSize(text);
        Rectangle coordinate = new Rectangle(coords.X, coords.Y, (int)size.GetX(), (int)size.GetY());
        rec.SetBounds(coordinate);
        AddRecord(rec);
    }

    public override void DrawImage(StreamBundle data, Rectangle source, Rectangle destination)
    {
        GraphicsHeaderRecord rec = new GraphicsHeaderRecord();
        rec.SetHeader((ColorIndex)13369376);
        // Each rectangle field is narrowed to short and stored in the record in the order shown.
        // In the default unchecked context, values outside -32768 to 32767 wrap.
        rec.SetPaddingTop((short)destination.Height);
        rec.SetPaddingLeft((short)destination.Width);
        rec.SetPaddingRight((short)destination.X);
        rec.SetPaddingBottom((short)destination.Y);
        rec.SetOriginX((short)source.Height);
        rec.SetOriginY((short)source.Width);
        rec.SetExtentY((short)source.X);
        rec.SetExtentX((short)source.Y);
        rec.SetSettings(data);
        AddRecord(rec);
    }

    public override void DrawMask(ShapeBuilder builder)
    {
        // The mask resource is appended first, then a CounterHolder2 record wrapping that same
        // resource.
        ShapeRecord3 mask = LayerBoundsHelper.BuildMaskInfo(builder);
        ResourceHolder8 resource = new ResourceHolder8();
        resource.SetResource(mask);
        AddRecord(resource);
        AddRecord(new CounterHolder2((CountSource)resource));
    }

    public override void Save()
    {
        // Save is rejected with NotSupportedException, while Restore accepts the call and records
        // nothing.
        throw new NotSupportedException(ResourceStrings2.GetString(-923762372));
    }

    public override void Restore()
    {
    }

    public override void SetFontSize(int index)
    {
        CountSource selected = null;
        // Each reserved index creates a fresh stock pen or brush on every call and makes it
        // current. Any other index is looked up, and its record type decides whether it becomes
        // the current pen, brush or font.
        switch (index)
        {
            case -2147483643:
                selected = CreateEmptyPen(index);
                currentPenIndex = index;
                break;
            case -2147483640:
                selected = CreateEmptyBrush(index);
                currentBrushIndex = index;
                break;
            case -2147483630:
                selected = CreateWhitePen(index);
                currentPenIndex = index;
                break;
            case -2147483629:
                selected = CreateBlackBrush(index);
                currentBrushIndex = index;
                break;
            default:
                // Other found types, such as image or text objects, get the select record without
                // changing any current index. An unknown index gives null, so nothing is appended.
                selected = FindObject(index);
                if (selected is ZbdHolder)
                {
                    currentPenIndex = index;
                }
                else if (selected is SettingsHolder3)
                {
                    currentBrushIndex = index;
                }
                else if (selected is ScriptState)
                {
                    currentFontIndex = index;
                }
                break;
        }
        if (selected != null)
        {
            AddRecord(new ItemCountProxy(selected));
        }
    }

    public override void SetLineWidth(int width)
    {
        // Line width cannot be recorded, so the call throws NotSupportedException.
        throw new NotSupportedException(ResourceStrings2.GetString(-923761941));
    }

    /// <summary>
    /// DrawItem and DrawItemWithStyle record nothing.
    /// </summary>
    public override void DrawItem(AffineMatrix7 matrix)
    {
    }

    public override void DrawItemWithStyle(AffineMatrix7 matrix, InsertMode mode)
    {
    }

    public override void SetOpacity(int value)
    {
        DefinitionNode rec = new DefinitionNode();
        // The value is cast to short first, so only its low 16 bits survive; for example, 65537
        // becomes 1.
        rec.SetMode((OpacityMode)(short)value);
        AddRecord(rec);
    }

    public override void SetStrokeStyle(int value)
    {
        IntValueHolder3 rec = new IntValueHolder3();
        rec.SetValue(value);
        AddRecord(rec);
    }

    public override void SetFillStyle(int value)
    {
        IndexedTarget rec = new IndexedTarget();
        // Truncated to 16 bits the same way as SetOpacity; this is the same record type Reset
        // writes in its preamble.
        rec.Target((FillRule)(short)value);
        AddRecord(rec);
    }

    public override void SetTextAlign(int value)
    {
        ClassRecordFlags rec = new ClassRecordFlags();
        rec.SetCount(value);
        AddRecord(rec);
    }

    public override void ApplyTransform(GraphicGroup group)
    {
        // Only stores the group for BeginPath and EndPath to read later; no record is written.
        currentPath = group;
    }

    public override void BeginGroup()
    {
        // BeginGroup and EndGroup each append one marker record.
        AddRecord(new GroupStart());
    }

    public override void EndGroup()
    {
        AddRecord(new ShortValueHolder2());
    }

    public override int GetStateIndex()
    {
        // The record count, which is the position the next appended record will take.
        return records.Count;
    }

    public override void OnEntryAdded(object entry, int index)
    {
        // Dispatches on the runtime type in the order shown, so an entry matching several types
        // goes to the first match. Entries of any other type are ignored.
        if (entry is RenderContext3)
        {
            CreatePenObject((RenderContext3)entry, index);
            return;
        }
        if (entry is OwnerLinkPair)
        {
            OwnerLinkPair pair = entry as OwnerLinkPair;
            AddTextObject(pair.GetStateKind(), pair.GetPayload(), index);
            return;
        }
        if (entry is AbstractIndexedEntity)
        {
            CreateBrushObject((AbstractIndexedEntity)entry, index);
            return;
        }
        if (entry is ImageDescriptor)
        {
            CreateFontObject((ImageDescriptor)entry, index);
            return;
        }
        if (entry is ShapeRecord3)
        {
            CreateImageObject((ShapeRecord3)entry, index);
        }
    }

    public override void ApplyOrder()
    {
        // The end marker is appended before the base ordering runs, so it is already in records by
        // then.
        AddRecord(new EndMarker());
        base.ApplyOrder();
    }

    protected override void ApplyIndices(int[] indices)
    {
        // After SlotAllocator processes the records, the object map is cleared and rebuilt from
        // records in order, with the first record per index winning as in AddRecord. Then the
        // header's compression is set from the level count.
        SlotAllocator.AssignAll(records);
        objects.Clear();
        foreach (ShallowCopyable item in records)
        {
            CountSource source = item as CountSource;
            if (source == null)
            {
                continue;
            }
            if (!objects.ContainsKey(source.GetObjectIndex()))
            {
                objects.Add(source.GetObjectIndex(), source);
            }
        }
        header.SetCompression(SlotAllocator.CountLevels(records));
    }

    protected override void OnItemMoved(int position, int index)
    {
        // Inserts at position a record wrapping the object registered for index; if none is
        // registered, the wrapper gets null. Inserting bypasses AddRecord, so the new record is
        // not mapped.
        records.Insert(position, new CountValue(FindObject(index)));
    }

    public override bool TryDrawRawImage(byte[] data, Rectangle bound)
    {
        // Raw image data is always declined.
        return false;
    }
    #endregion
}
