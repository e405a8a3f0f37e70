/*
 * Records drawing calls as a list of metafile record objects instead of rendering them: each
 * override builds one record, fills it from its arguments and appends it through AddRecord. Reset
 * seeds the list with a header block built from headerState plus three default state records.
 * CreateMetafile later stamps counts into that header and wraps the whole list in a CachedImage2.
 * Selections made through SetFontSize are tracked so that text calls can look up the current font
 * for measuring, and bitmaps add container records framed by one header record near the front and
 * one footer added in ApplyOrder.
 */
using System;
using System.IO;
using ZenviNor;

internal sealed class MetafileRecorder : CanvasRendererBase
{
    /// <summary>
    /// Shared by every image header and bitmap record built below; the constructor sets its owner
    /// and version once.
    /// </summary>
    private readonly PropertyHolder properties = new PropertyHolder();
    /// <summary>
    /// Settings attached to the header block that Reset places at records[0]. The constructor fills
    /// them before the first Reset.
    /// </summary>
    private readonly ImageLayerState headerState = new ImageLayerState();
    /// <summary>
    /// Rebuilt by Reset. CreateMetafile expects a TaggedBlock at index 0, and InsertImageHeader
    /// inspects index 1.
    /// </summary>
    private ItemCollection7 records;
    /// <summary>
    /// Set only by ApplyTransform and read by BeginPath and EndPath. Reset clears it to
    /// Rectangle.Empty.
    /// </summary>
    private Rectangle pathBounds;
    /// <summary>
    /// The pen, brush and font selections are entry indices passed to SetFontSize. Reset gives each
    /// one a fixed negative starting value.
    /// </summary>
    private int selectedPenIndex;
    private int selectedBrushIndex;
    private int selectedFontIndex;
    /// <summary>
    /// Only stored and returned here, through the getter and setter.
    /// </summary>
    private MetafileRecorder.ScaleCallback scaleCallback;
    /// <summary>
    /// Number of bitmaps recorded since the last Reset. Each bitmap's records carry the current
    /// value as a byte, so the number wraps after 255.
    /// </summary>
    private int imageCount;
    /// <summary>
    /// Set once InsertImageHeader has placed the image header, which tells AddImageFooter during
    /// ApplyOrder to close it.
    /// </summary>
    private bool hasImageHeader;

    public MetafileRecorder(Rectangle bounds, Size size, Size resolution)
    {
      PropertyHolder properties = this.properties;
      properties.SetOwner((OwnerInfo) 1);
      int num = 900097;
      properties.SetVersion(num);
      ImageLayerState headerState = this.headerState;
      // The clip bounds are the bounds rescaled by ViewportScaling from size and resolution, while
      // the view bounds keep the unscaled rectangle.
      headerState.SetClipBounds(ViewportScaling.ScaleRectangle(bounds, size, resolution));
      headerState.SetViewBounds(bounds);
      headerState.SetTileSize(size);
      headerState.SetGridSize(resolution);
      headerState.SetBlendMode((ImageFormatKind) 1179469088);
      // Reset must run after headerState is configured, because it attaches headerState to the new
      // header block.
      this.Reset();
    }

    public MetafileRecorder.ScaleCallback GetScaleCallback()
    {
      return this.scaleCallback;
    }

    public void SetScaleCallback(MetafileRecorder.ScaleCallback callback)
    {
      this.scaleCallback = callback;
    }

    public override void Reset()
    {
      // The base state is reset first and the record list is then rebuilt from scratch, so any
      // records made before Reset are discarded.
      base.Reset();
      this.hasImageHeader = false;
      this.imageCount = 0;
      this.records = new ItemCollection7();
      // After this sequence the list holds four records: the header at index 0, then the default
      // callback, selection and source records at indices 1 to 3.
      TaggedBlock header = new TaggedBlock();
      header.SetSettings(this.headerState);
      this.AddRecord(header);
      CallbackSlot callbackSlot = new CallbackSlot();
      callbackSlot.SetCallback((ComponentFlags) 1);
      this.AddRecord(callbackSlot);
      SelectionHolder selection = new SelectionHolder();
      selection.SetSelectedIndex(24);
      this.AddRecord(selection);
      SourceHolder2 source = new SourceHolder2();
      source.SetSource((ColorValue2) 13);
      this.AddRecord(source);
      this.pathBounds = Rectangle.Empty;
      // These starting values differ from the four special indices matched in SetFontSize.
      // DrawText and DrawString look up the font through selectedFontIndex, so GetKey must return
      // an ImageDescriptor for whichever index is current, or the cast there throws.
      this.selectedPenIndex = -2147483641;
      this.selectedBrushIndex = int.MinValue;
      this.selectedFontIndex = -2147483635;
    }

    /// <summary>
    /// Unlike MoveTo, this records a point without moving the cursor.
    /// </summary>
    public override void MoveToPoint(int x, int y)
    {
      ReferencePoint point = new ReferencePoint();
      point.SetOrigin(new Point(x, y));
      this.AddRecord(point);
    }

    public override void SetExtent(int width, int height)
    {
      SizeHolder sizeHolder = new SizeHolder();
      sizeHolder.SetSize(new Size(width, height));
      this.AddRecord(sizeHolder);
    }

    public override void BeginFill(int x, int y)
    {
      PositionHolder position = new PositionHolder();
      position.SetPosition(new Point(x, y));
      this.AddRecord(position);
    }

    public override void SetFillExtent(int width, int height)
    {
      SizeHolder2 sizeHolder = new SizeHolder2();
      sizeHolder.SetSize(new Size(width, height));
      this.AddRecord(sizeHolder);
    }

    public void RecordPath(ProcessingTarget target)
    {
      TargetHolder4 holder = new TargetHolder4();
      holder.SetTarget(target);
      this.AddRecord(holder);
    }

    /// <summary>
    /// The cursor is updated after recording. GetPointBounds starts from the cursor, so the next
    /// curve's bounds include this point.
    /// </summary>
    public override void MoveTo(int x, int y)
    {
      LocatedItem item = new LocatedItem();
      item.SetLocation(new Point(x, y));
      this.AddRecord(item);
      this.SetCursor(x, y);
    }

    public override void LineTo(int x, int y)
    {
      AnchorState anchor = new AnchorState();
      anchor.SetAnchor(new Point(x, y));
      this.AddRecord(anchor);
      this.SetCursor(x, y);
    }

    /// <summary>
    /// ArcGeometry6 derives both arc endpoints from the rectangle and angles, and they are stored
    /// with it. The cursor is left unchanged.
    /// </summary>
    public override void DrawRoundedRectangle(Rectangle rectangle, float startAngle, float sweepAngle)
    {
      Point point1;
      Point point2;
      ArcGeometry6.GetArcEndpoints(rectangle, startAngle, sweepAngle, out point1, out point2);
      BoundsInfo info = new BoundsInfo();
      info.SetBounds(rectangle);
      info.SetAnchor(point1);
      info.SetOffset(point2);
      this.AddRecord(info);
    }

    /// <summary>
    /// Uses the same endpoint calculation as DrawRoundedRectangle, but moves the cursor to the
    /// arc's second endpoint, so a following LineTo continues from where the arc ends.
    /// </summary>
    public override void ArcTo(Rectangle rectangle, float startAngle, float sweepAngle)
    {
      Point point1;
      Point point2;
      ArcGeometry6.GetArcEndpoints(rectangle, startAngle, sweepAngle, out point1, out point2);
      LayoutBox2 box = new LayoutBox2();
      box.SetBounds(rectangle);
      box.SetAnchor(point1);
      box.SetOrigin(point2);
      this.AddRecord(box);
      this.SetCursor(point2);
    }

    public override void DrawRectangle(Rectangle rectangle)
    {
      BoundsHolder6 holder = new BoundsHolder6();
      holder.SetBounds(rectangle);
      this.AddRecord(holder);
    }

    public override void FillRectangle(Rectangle rectangle, float startAngle, float sweepAngle)
    {
      Point point1;
      Point point2;
      ArcGeometry6.GetArcEndpoints(rectangle, startAngle, sweepAngle, out point1, out point2);
      BoundsState3 state = new BoundsState3();
      state.SetBounds(rectangle);
      state.SetAnchorPoint(point1);
      state.SetSecondaryPoint(point2);
      this.AddRecord(state);
    }

    /// <summary>
    /// Null or empty point arrays record nothing.
    /// </summary>
    public override void DrawPolygon(Point[] points, Rectangle bounds)
    {
      if (points == null || points.Length == 0)
        return;
      // When the caller passes empty bounds, they are computed from the points.
      if (bounds.IsEmpty)
        bounds = GeometryHelper2.GetBounds(points);
      // Any bound outside the signed 16-bit range -32768 to 32767 selects PolygonRegion; otherwise
      // ViewportBounds is used. For example, a point at x = 40000 makes Right exceed 32767 and
      // picks PolygonRegion.
      if (-32768 > bounds.Left || bounds.Right > 32767 || (-32768 > bounds.Top || bounds.Bottom > 32767))
      {
        PolygonRegion region = new PolygonRegion();
        region.SetPoints(points);
        region.SetBounds(bounds);
        this.AddRecord(region);
      }
      else
      {
        ViewportBounds region = new ViewportBounds();
        region.SetPoints(points);
        region.SetBounds(bounds);
        this.AddRecord(region);
      }
    }

    /// <summary>
    /// Bounds are stored as given. There is no fallback for empty bounds and no 16-bit range check.
    /// </summary>
    public override void DrawPolygons(Point[][] polygons, Rectangle bounds)
    {
      if (polygons == null || polygons.Length == 0)
        return;
      ShapeRegion region = new ShapeRegion();
      region.SetPolygons(polygons);
      region.SetBounds(bounds);
      this.AddRecord(region);
    }

    /// <summary>
    /// Follows the same empty-input rule, bounds fallback and 16-bit range split as DrawPolygon. It
    /// chooses ShapeBounds for out-of-range bounds and ClipRegion3 otherwise.
    /// </summary>
    public override void FillPolygon(Point[] points, Rectangle bounds)
    {
      if (points == null || points.Length == 0)
        return;
      if (bounds.IsEmpty)
        bounds = GeometryHelper2.GetBounds(points);
      if (-32768 > bounds.Left || bounds.Right > 32767 || (-32768 > bounds.Top || bounds.Bottom > 32767))
      {
        ShapeBounds shape = new ShapeBounds();
        shape.SetPoints(points);
        shape.SetBounds(bounds);
        this.AddRecord(shape);
      }
      else
      {
        ClipRegion3 region = new ClipRegion3();
        region.SetCorners(points);
        region.SetBounds(bounds);
        this.AddRecord(region);
      }
    }

    /// <summary>
    /// Bounds come from the cursor plus the points. The same 16-bit split chooses between Outline
    /// and BoundsShape, and the cursor stays where it was.
    /// </summary>
    public override void DrawCurve(Point[] points)
    {
      int left;
      int top;
      int right;
      int bottom;
      this.GetPointBounds(points, out left, out top, out right, out bottom);
      if (-32768 > left || right > 32767 || (-32768 > top || bottom > 32767))
      {
        Outline outline = new Outline();
        outline.SetPoints(points);
        outline.SetBounds(new Rectangle(left, top, right - left, bottom - top));
        this.AddRecord(outline);
      }
      else
      {
        BoundsShape shape = new BoundsShape();
        shape.SetPoints(points);
        shape.SetBounds(new Rectangle(left, top, right - left, bottom - top));
        this.AddRecord(shape);
      }
    }

    /// <summary>
    /// Uses the same bounds and range split as DrawCurve, choosing PolygonRegion2 or RegionBounds,
    /// but then moves the cursor to the last point.
    /// </summary>
    public override void FillCurve(Point[] points)
    {
      int left;
      int top;
      int right;
      int bottom;
      this.GetPointBounds(points, out left, out top, out right, out bottom);
      if (-32768 > left || right > 32767 || (-32768 > top || bottom > 32767))
      {
        PolygonRegion2 region = new PolygonRegion2();
        region.SetPoints(points);
        region.SetRegion(new Rectangle(left, top, right - left, bottom - top));
        this.AddRecord(region);
      }
      else
      {
        RegionBounds region = new RegionBounds();
        region.SetPoints(points);
        region.SetBounds(new Rectangle(left, top, right - left, bottom - top));
        this.AddRecord(region);
      }
      this.SetCursor(points[points.Length - 1]);
    }

    /// <summary>
    /// Uses the bounds last computed by ApplyTransform, or Rectangle.Empty if none were computed
    /// since Reset. EndPath records the same rectangle.
    /// </summary>
    public override void BeginPath()
    {
      BoundsHolder7 holder = new BoundsHolder7();
      holder.SetBounds(this.pathBounds);
      this.AddRecord(holder);
    }

    public override void EndPath()
    {
      BoundsHolder5 holder = new BoundsHolder5();
      holder.SetBounds(this.pathBounds);
      this.AddRecord(holder);
    }

    public override void ClipToRectangle(Rectangle rectangle)
    {
      BoundsHolder2 holder = new BoundsHolder2();
      holder.SetBounds(rectangle);
      this.AddRecord(holder);
    }

    /// <summary>
    /// texts and points are parallel arrays: each text is placed at the point with the same index,
    /// so points needs at least as many elements as texts. All the texts go into one ShapeInfo
    /// record.
    /// </summary>
    public override void DrawText(string[] texts, Point[] points)
    {
      TextFont2 font = FontExtensions.ToFont((ImageDescriptor) this.GetKey(this.selectedFontIndex));
      ShapeState3[] items = new ShapeState3[texts.Length];
      for (int index = 0; index < texts.Length; ++index)
      {
        FloatPoint textSize = font.MeasureSize(texts[index]);
        // The measured size is truncated to whole units for the bounds.
        Rectangle bounds = new Rectangle(points[index].X, points[index].Y, (int) textSize.GetX(), (int) textSize.GetY());
        ShapeState3 item = new ShapeState3();
        item.SetName(texts[index]);
        item.SetLocation(points[index]);
        item.SetBounds(bounds);
        items[index] = item;
      }
      ShapeInfo info = new ShapeInfo();
      info.SetHandles(items);
      this.AddRecord(info);
    }

    public override void DrawString(
      string text,
      Point location,
      float size)
    {
      ShapeState3 item = new ShapeState3();
      item.SetName(text);
      item.SetLocation(location);
      ImageDescriptor font = (ImageDescriptor) this.GetKey(this.selectedFontIndex);
      // The font height is set before measuring. size is scaled by 10 and rounded with
      // Math.Round's default round-half-to-even rule; for example, 12.25 gives 122.5, which is
      // stored as 122.
      font.SetHeight((int) Math.Round((double) (size * 10f)));
      FloatPoint textSize = FontExtensions.ToFont(font).MeasureSize(text);
      Rectangle bounds = new Rectangle(location.X, location.Y, (int) textSize.GetX(), (int) textSize.GetY());
      FrameSettings frame = new FrameSettings();
      frame.SetBounds(bounds);
      frame.SetMaterial(item);
      frame.SetPivot((Pen2) 1);
      frame.SetScaleX(1f);
      frame.SetScaleY(1f);
      this.AddRecord(frame);
    }

    /// <summary>
    /// The destination rectangle serves as both the frame and the clip bounds, and source gives the
    /// content bounds within the image.
    /// </summary>
    public override void DrawImage(
      StreamBundle image,
      Rectangle destination,
      Rectangle source)
    {
      ViewState4 view = new ViewState4();
      view.SetFrame(destination);
      view.SetBrush(image);
      view.SetClipBounds(destination);
      view.SetContentBounds(source);
      view.SetFlags(-1);
      view.SetStyle((Brush2) 0);
      view.SetCanvas((ColorIndex) 13369376);
      this.AddRecord(view);
    }

    /// <summary>
    /// SetClipShape, Save and Restore all refer to clip handle 5.
    /// </summary>
    public override void SetClipShape(ShapeBuilder shape)
    {
      ResourceHolder6 holder = new ResourceHolder6();
      holder.SetSource(LayerBoundsHelper.BuildBoundsGroup(shape));
      holder.SetOwner((ClipHandle) 5);
      this.AddRecord(holder);
    }

    public override void Save()
    {
      OwnerHolder2 holder = new OwnerHolder2();
      holder.SetTarget((ClipHandle) 5);
      this.AddRecord(holder);
    }

    /// <summary>
    /// Records, under clip handle 5, a layout with priority 0 and an empty rectangle array.
    /// </summary>
    public override void Restore()
    {
      ResourceHolder6 holder = new ResourceHolder6();
      LayoutWriter layout = new LayoutWriter();
      ViewSettings2 settings = new ViewSettings2();
      settings.SetPriority(0);
      layout.SetLayout(settings);
      layout.SetBounds(new Rectangle[0]);
      holder.SetSource(layout);
      holder.SetOwner((ClipHandle) 5);
      this.AddRecord(holder);
    }

    /// <summary>
    /// Despite its name, this routes index into the brush, pen or font selection and then records
    /// it. The four special constants are matched first. For any other index, the type of the entry
    /// returned by GetKey decides, using the same type grouping as OnEntryAdded; an entry of any
    /// other type changes no selection.
    /// </summary>
    public override void SetFontSize(int index)
    {
      switch (index)
      {
        case -2147483643:
        case -2147483630:
          this.selectedBrushIndex = index;
          break;
        case -2147483640:
        case -2147483629:
          this.selectedPenIndex = index;
          break;
        default:
          ShallowCopyable entry = this.GetKey(index);
          if (entry is RenderContext3 || entry is OwnerLinkPair)
          {
            this.selectedBrushIndex = index;
            break;
          }
          if (entry is AbstractIndexedEntity)
          {
            this.selectedPenIndex = index;
            break;
          }
          if (entry is ImageDescriptor)
          {
            this.selectedFontIndex = index;
            break;
          }
          break;
      }
      // Recorded in every case, including when no selection changed.
      IndexHolder holder = new IndexHolder();
      holder.SetIndex(index);
      this.AddRecord(holder);
    }

    public override void SetLineWidth(int width)
    {
      CounterHolder holder = new CounterHolder();
      holder.SetCount(width);
      this.AddRecord(holder);
    }

    /// <summary>
    /// A null matrix records a freshly constructed AffineMatrix7 instead of a converted one.
    /// </summary>
    public override void DrawItem(AffineMatrix7 matrix)
    {
      if (matrix == null)
      {
        PointList list = new PointList();
        list.SetStyle(new AffineMatrix7());
        this.AddRecord(list);
      }
      else
      {
        PointList list = new PointList();
        list.SetStyle(DefaultSettings.Convert(matrix));
        this.AddRecord(list);
      }
    }

    /// <summary>
    /// Null and identity matrices record nothing.
    /// </summary>
    public override void DrawItemWithStyle(AffineMatrix7 matrix, InsertMode mode)
    {
      if (matrix == null || DefaultSettings.IsIdentity(matrix))
        return;
      TargetReference reference = new TargetReference();
      reference.SetStyle(DefaultSettings.Convert(matrix));
      // Append maps to combine mode 3, and any other mode maps to 2.
      reference.SetTarget((MatrixCombineMode) (mode == InsertMode.Append ? 3 : 2));
      this.AddRecord(reference);
    }

    public void RecordTextState(RenderContext3 context, int index)
    {
      ValueHolder17 holder = new ValueHolder17();
      holder.SetValue(context);
      holder.SetIndex(index);
      this.AddRecord(holder);
    }

    public void RecordSetImageState(Brush2 brush, StreamBundle bundle, int index)
    {
      LayerRecord2 layer = new LayerRecord2();
      layer.SetLayer(brush);
      layer.SetStyle(bundle);
      layer.SetIndex(index);
      this.AddRecord(layer);
    }

    /// <summary>
    /// IndexedShape2 entities become a PacketState. All other entities become a LayerEntry3 holding
    /// the entity cast with as to PointMarker.
    /// </summary>
    public void RecordSetPenState(AbstractIndexedEntity entity, int index)
    {
      if (entity is IndexedShape2)
      {
        PacketState packet = new PacketState();
        packet.Header = entity as IndexedShape2;
        packet.Sequence = index;
        this.AddRecord(packet);
      }
      else
      {
        LayerEntry3 layerEntry = new LayerEntry3();
        layerEntry.SetLayer(entity as PointMarker);
        layerEntry.SetIndex(index);
        this.AddRecord(layerEntry);
      }
    }

    public void RecordSetFontState(ImageDescriptor font, int index)
    {
      IndexHandleState state = new IndexHandleState();
      state.SetHandle(font);
      state.SetIndex(index);
      this.AddRecord(state);
    }

    /// <summary>
    /// Records the definition of a newly added entry, checking types in a fixed order:
    /// RenderContext3, OwnerLinkPair, AbstractIndexedEntity, then ImageDescriptor. Other types
    /// record nothing.
    /// </summary>
    public override void OnEntryAdded(object entry, int index)
    {
      if (entry is RenderContext3)
      {
        this.RecordTextState((RenderContext3) entry, index);
        return;
      }
      if (entry is OwnerLinkPair)
      {
        OwnerLinkPair pair = entry as OwnerLinkPair;
        this.RecordSetImageState(pair.GetStateKind(), pair.GetPayload(), index);
        return;
      }
      if (entry is AbstractIndexedEntity)
        this.RecordSetPenState((AbstractIndexedEntity) entry, index);
      else if (entry is ImageDescriptor)
        this.RecordSetFontState((ImageDescriptor) entry, index);
    }

    public override void SetOpacity(int value)
    {
      OwnerHolder holder = new OwnerHolder();
      holder.SetOwner((OptionKind2) value);
      this.AddRecord(holder);
    }

    public override void SetStrokeStyle(int value)
    {
      IntHolder holder = new IntHolder();
      holder.SetCount(value);
      this.AddRecord(holder);
    }

    /// <summary>
    /// Builds the same record type that Reset adds with value 1 as a default.
    /// </summary>
    public override void SetFillStyle(int value)
    {
      CallbackSlot callbackSlot = new CallbackSlot();
      callbackSlot.SetCallback((ComponentFlags) value);
      this.AddRecord(callbackSlot);
    }

    public override void SetTextAlign(int value)
    {
      IntValueHolder2 holder = new IntValueHolder2();
      holder.SetValue(value);
      this.AddRecord(holder);
    }

    /// <summary>
    /// Records nothing itself; it only stores the group's bounds for the next BeginPath or EndPath.
    /// </summary>
    public override void ApplyTransform(GraphicGroup group)
    {
      RectangleF bounds;
      PathTranslator.ComputeBounds(group, this, out bounds);
      this.pathBounds = RectangleConversion.ToRectangle(bounds);
    }

    public override void BeginGroup()
    {
      this.AddRecord(new SharedReference());
    }

    public override void EndGroup()
    {
      SelectionOptions options = new SelectionOptions();
      options.SetSelectionIndex(-1);
      this.AddRecord(options);
    }

    public void RecordEndPath()
    {
      this.AddRecord(new PathEndRecord());
    }

    /// <summary>
    /// Equals the index that the next appended record will occupy.
    /// </summary>
    public override int GetStateIndex()
    {
      return this.records.Count;
    }

    public void AddRecord(ImageWrapper2 record)
    {
      this.records.Add(record);
    }

    /// <summary>
    /// The image footer, when needed, goes before the BinaryRecord5 record, and both are appended
    /// before the base class runs its ordering.
    /// </summary>
    public override void ApplyOrder()
    {
      this.AddImageFooter();
      this.AddRecord(new BinaryRecord5());
      base.ApplyOrder();
    }

    /// <summary>
    /// The bitmap container is appended first and the header is inserted afterwards, so on the
    /// first bitmap the header lands at index 1, ahead of every bitmap container.
    /// </summary>
    public override bool DrawBitmap(byte[] data, Rectangle bounds)
    {
      if (!this.AddBitmapRecord(data, bounds))
        return false;
      this.InsertImageHeader();
      return true;
    }

    /// <summary>
    /// Stamps the header with the current record count and with Count() + 1 before wrapping the
    /// list. Both values are cast to short, so values above 32767 wrap.
    /// </summary>
    public CachedImage2 CreateMetafile()
    {
      TaggedBlock header = (TaggedBlock) this.records[0];
      header.GetSettings().SetDepth((short) this.records.Count);
      header.GetSettings().SetChannel((short) (this.Count() + 1));
      CachedImage2 image = new CachedImage2();
      image.SetDataSource((TaggedBlock) this.records[0]);
      image.SetSettings(this.records);
      return image;
    }

    /// <summary>
    /// Passes the record list and the indices to SlotAllocator, which applies the operations to the
    /// list.
    /// </summary>
    protected override void ApplyIndices(int[] indices)
    {
      SlotAllocator.ApplyOperations(this.records, indices);
    }

    /// <summary>
    /// Inserts a ValueHolder carrying value at index, which shifts later records down by one place.
    /// </summary>
    protected override void OnItemMoved(int index, int value)
    {
      ValueHolder holder = new ValueHolder();
      holder.SetValue(value);
      this.records.Insert(index, holder);
    }

    /// <summary>
    /// Example: with the cursor at (0, 0) and points (5, -3) and (-2, 7), the result is left -2,
    /// top -3, right 5 and bottom 7, which callers turn into a 7 by 10 rectangle at (-2, -3).
    /// </summary>
    private void GetPointBounds(Point[] points, out int left, out int top, out int right, out int bottom)
    {
      left = this.CursorX();
      top = this.CursorY();
      right = left;
      bottom = top;
      for (int index = 0; index < points.Length; ++index)
      {
        Point point = points[index];
        // The else-if is enough because left never exceeds right, so a point below left cannot
        // also lie above right.
        if (left > point.X)
          left = point.X;
        else if (right < point.X)
          right = point.X;
        if (top > point.Y)
          top = point.Y;
        else if (bottom < point.Y)
          bottom = point.Y;
      }
    }

    /// <summary>
    /// After Reset, records[1] is the callback record, so the first call inserts the header at
    /// index 1. Later calls find a ContainerObject there and return, so the header is inserted once
    /// per Reset. With at most one record in the list, the header is appended instead.
    /// </summary>
    private void InsertImageHeader()
    {
      bool insert = false;
      if (this.records.Count > 1)
      {
        if (this.records[1] is ContainerObject)
          return;
        insert = true;
      }
      FlagsState flags = new FlagsState(new CadEntityFlags());
      flags.SetIndex(96);
      flags.SetCount(96);
      flags.SetBit0(true);
      flags.SetFlags(1);
      flags.SetMode(1);
      flags.SetLocked(true);
      flags.SetStyle(this.properties);
      ContainerObject container = new ContainerObject(new ImageWrapper2());
      container.SetSource((HandlerKey) 70);
      container.ApplyState((DepthNode.ContainerKind) 726027589);
      container.SetRecords(new CadEntityFlags[2]);
      container.GetRecords()[0] = flags;
      container.GetRecords()[1] = new BoundedShortValue(new CadEntityFlags());
      if (insert)
        this.records.Insert(1, container);
      else
        this.records.Add(container);
      this.hasImageHeader = true;
    }

    /// <summary>
    /// Adds nothing unless a bitmap has placed the image header since the last Reset.
    /// </summary>
    private void AddImageFooter()
    {
      if (!this.hasImageHeader)
        return;
      ContainerObject container = new ContainerObject(new ImageWrapper2());
      container.SetSource((HandlerKey) 70);
      container.ApplyState((DepthNode.ContainerKind) 726027589);
      container.SetRecords(new CadEntityFlags[1]);
      container.GetRecords()[0] = new FlagsField2(new CadEntityFlags());
      this.records.Add(container);
    }

    private bool AddBitmapRecord(byte[] data, Rectangle bounds)
    {
      PixelPoint size;
      // The image bytes are opened with Canvas2 only to read the pixel size. The raw bytes are
      // stored unchanged in the payload.
      using (MemoryStream memoryStream = new MemoryStream(data))
      {
        using (Canvas2 canvas = Canvas2.OpenStream(memoryStream))
        {
          size = canvas.GetSize();
        }
      }
      BinaryPayload5 payload = new BinaryPayload5();
      payload.SetData(data);
      TextStyle5 style = new TextStyle5();
      style.SetEndIndex(BitmapDataType2.BitmapDataTypeCompressed);
      style.SetFont(payload);
      style.SetWidth(size.GetY());
      style.SetSpacing(size.GetX());
      // The value passed to SetStartIndex is four times size.GetX(); for example, 100 gives 400.
      // SetWidth receives GetY and SetSpacing receives GetX.
      style.SetStartIndex(size.GetX() * 4);
      style.SetPen((BitmapColorMode) 0);
      LinkHolder link = new LinkHolder();
      link.SetSecondaryLink(ImageDataType.ImageDataTypeBitmap);
      link.SetPrimaryLink(style);
      link.SetTarget(this.properties);
      ControlRegister register = new ControlRegister(new CadEntityFlags());
      register.SetOwner(link);
      // The register and the style properties both carry imageCount as a byte before it is
      // incremented, so the first bitmap is numbered 0.
      register.SetValue((byte) this.imageCount);
      register.SetStatus((EntryKind4) 5);
      ObjectStyleProperties styleProperties = new ObjectStyleProperties(new CadEntityFlags());
      styleProperties.SetEnabled(true);
      styleProperties.SetItemIndex(-1);
      styleProperties.SetPrimaryBounds((RectangleF) bounds);
      styleProperties.SetSecondaryBounds(new RectangleF(0.0f, 0.0f, (float) size.GetX(), (float) size.GetY()));
      styleProperties.SetFillStyle((RecordKind4) 2);
      styleProperties.SetByteValue((byte) this.imageCount);
      // The bitmap container holds three records in this order: register, style properties, then a
      // BoundedShortValue.
      ContainerObject container = new ContainerObject(new ImageWrapper2());
      container.SetSource((HandlerKey) 70);
      container.ApplyState((DepthNode.ContainerKind) 726027589);
      container.SetRecords(new CadEntityFlags[3]);
      container.GetRecords()[0] = register;
      container.GetRecords()[1] = styleProperties;
      container.GetRecords()[2] = new BoundedShortValue(new CadEntityFlags());
      this.records.Add(container);
      ++this.imageCount;
      return true;
    }

    public delegate void ScaleCallback(float scale);
}
