/// <summary>
/// Converts DWF drawable groups into trees of render nodes, alongside small pieces used nearby:
/// field-only record holders, binary readers and writers for packet records, a horizontally
/// mirrored pixel fill, ear-clipping triangulation of planar polygons, and operators that act on a
/// document reader. VisitDrawable builds one node per group and recurses into its children, while
/// Convert lazily yields one wrapper node per child node and labels each wrapper from the canvas.
/// The readers and writers take a record or header plus a stream; two of the readers replace the
/// header or key passed by reference with the record they build. PolygonTriangulator3 projects 3D
/// points onto the plane chosen from the normal and clips ears until three vertices remain.
/// </summary>
internal sealed class PageDrawableConverter : DrawableElementFactory
{
    /// <summary>
    /// Builds a single node for the group and fills it by asking each child for its own visitor, so
    /// nested groups become nested nodes. Input that is not a DrawableGroup still gets an empty
    /// node, never null.
    /// </summary>
    public override NodeBase5 VisitDrawable(ZenviNor.FileFormats.Dwf.Whip.Objects.Drawable.DwfWhipDrawable drawable, DwfPageRenderer renderer)
    {
        DrawableGroup group = null;
        if ((object)drawable is DrawableGroup group2)
        {
            group = group2;
        }
        if (group == null)
        {
            return new VisitableNode2();
        }
        CanvasElement canvas = null;
        if (group.GetDrawableSource() is CanvasElement canvas2)
        {
            canvas = canvas2;
        }
        VisitableNode2 node = new VisitableNode2();
        // A canvas source supplies the transform and clip. A plain group supplies only its bounds
        // as the current value.
        if (canvas == null)
        {
            node.SetCurrent(group.GetBounds());
        }
        else
        {
            node.SetCurrent(canvas.GetRenderTransform());
            node.SetNestedEntity(canvas.GetClip());
        }
        // Children with no visitor are skipped, as are visitors that return null, so the node may
        // end up with fewer children than the group has.
        foreach (ZenviNor.FileFormats.Dwf.Whip.Objects.Drawable.DwfWhipDrawable item in group.GetChildren())
        {
            IDwfDrawableVisitor visitor = item.__n98fc402a73d39fc1e9a95b6b();
            if (visitor != null)
            {
                NodeBase5 child = visitor.VisitDrawable(item, renderer);
                if (child != null)
                {
                    node.AddChild(child);
                }
            }
        }
        return node;
    }

    /// <summary>
    /// This is a lazy iterator, so nothing runs until the sequence is enumerated. Unlike
    /// VisitDrawable, it flattens the group: each node produced by a child's Convert gets its own
    /// wrapper carrying the group's transform or bounds, so one group can yield many nodes.
    /// Non-group input yields an empty sequence.
    /// </summary>
    public override System.Collections.Generic.IEnumerable<NodeBase5> Convert(ZenviNor.FileFormats.Dwf.Whip.Objects.Drawable.DwfWhipDrawable drawable, DwfPageRenderer renderer)
    {
        DrawableGroup group = drawable as DrawableGroup;
        if (group == null)
        {
            yield break;
        }
        // The canvas is looked up once and shared by every wrapper this group yields.
        CanvasElement canvas = group.GetDrawableSource() as CanvasElement;
        foreach (ZenviNor.FileFormats.Dwf.Whip.Objects.Drawable.DwfWhipDrawable item in group.GetChildren())
        {
            IDwfDrawableVisitor visitor = item.__n98fc402a73d39fc1e9a95b6b();
            if (visitor == null)
            {
                continue;
            }
            foreach (NodeBase5 child in visitor.Convert(item, renderer))
            {
                VisitableNode2 node = new VisitableNode2();
                // Label rules: without a canvas a fixed resource string is used; a named canvas
                // uses its own name; an unnamed canvas borrows its parent's name plus a resource
                // suffix, but only if that parent is a named CanvasElement; otherwise no label is
                // set.
                if (canvas == null)
                {
                    node.SetCurrent(group.GetBounds());
                    node.SetLabel(ResourceStrings2.GetString(-923304514));
                }
                else
                {
                    node.SetCurrent(canvas.GetRenderTransform());
                    node.SetNestedEntity(canvas.GetClip());
                    if (string.IsNullOrEmpty(canvas.GetName()))
                    {
                        CanvasElement parent;
                        if ((parent = (canvas.cujr() as CanvasElement)) != null && !string.IsNullOrEmpty(parent.GetName()))
                        {
                            node.SetLabel(parent.GetName() + ResourceStrings2.GetString(-923309187));
                        }
                    }
                    else
                    {
                        node.SetLabel(canvas.GetName());
                    }
                }
                // A null child still produces a yielded wrapper, just one with no child attached.
                if (child != null)
                {
                    node.AddChild(child);
                }
                yield return node;
            }
        }
    }
}
/// <summary>
/// The setters are private, so both coordinates are fixed once the constructor has run.
/// </summary>
internal sealed class Vector2Pair
{
    private double x;

    private double y;

    internal Vector2Pair(double x, double y)
    {
        this.SetX(x);
        this.SetY(y);
    }

    internal double GetX()
    {
        return this.x;
    }

    private void SetX(double value)
    {
        this.x = value;
    }

    internal double GetY()
    {
        return this.y;
    }

    private void SetY(double value)
    {
        this.y = value;
    }
}
/// <summary>
/// Reports the Oi operation code, and ParseObject gives back no plot object and leaves the
/// properties unchanged.
/// </summary>
internal sealed class PltPlotItemParser3 : KindBase
{
    internal override OperationCode GetKind()
    {
        return OperationCode.Oi;
    }

    internal override void ParseObject(ref ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotProperties properties, out ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems.PltPlotObject plotObject)
    {
        plotObject = null;
    }
}
internal sealed class SubscriptionHandler : IModeProvider
{
    private readonly AmbientContextHolder context;

    private readonly IRootProvider root;

    /// <summary>
    /// Volatile so that a thread calling GetTarget sees the latest value stored by SetTarget
    /// without extra locking.
    /// </summary>
    private volatile PathCommand target;

    public SubscriptionHandler(AmbientContextHolder context, IRootProvider root)
    {
        this.context = context;
        this.root = root;
    }

    public bool GetIsActive()
    {
        return this.context.__naded73396b90adad5f79411c();
    }

    public PathCommand GetTarget()
    {
        return this.target;
    }

    /// <summary>
    /// The finally block stores the new target even when TryApply throws. The exception still
    /// propagates to the caller after the store.
    /// </summary>
    public void SetTarget(PathCommand value)
    {
        try
        {
            ReaderCursor.TryApply(this.root, value);
        }
        finally
        {
            this.target = value;
        }
    }

    /// <summary>
    /// Forwards the index straight to ReaderCursor.AdvancePosition with the stored root. No range
    /// check happens here.
    /// </summary>
    public void RemoveAt(int index)
    {
        ReaderCursor.AdvancePosition(this.root, index);
    }
}
/// <summary>
/// Emits the scale as a 4-byte single-precision float, narrowing it from double, and only when
/// Offset is positive. Otherwise nothing is written.
/// </summary>
internal sealed class FloatValueWriter : ValueSerializer3
{
    internal override void Write2(PacketHeader3 header, System.IO.Stream stream)
    {
        SetPageTransformRecord record = (SetPageTransformRecord)header;
        // The writer is not disposed, so the caller's stream stays open after this call.
        System.IO.BinaryWriter binaryWriter = new System.IO.BinaryWriter(stream);
        if (record.Offset() > 0)
        {
            binaryWriter.Write((float)record.ReadScale());
        }
    }
}
/// <summary>
/// Plain field bag for a bitmap header. UseRawData and RawData let RecordWriter28 emit stored bytes
/// verbatim instead of encoding the fields.
/// </summary>
internal sealed class BitmapHeaderData : RecordBase3
{
    private uint imageWidth;

    private uint imageHeight;

    private uint colorCount;

    private ushort planes;

    private uint xResolution;

    private uint yResolution;

    private uint dataSize;

    private uint dataOffset;

    private uint importantColors;

    private byte[] pixelData;

    private bool useRawData;

    private byte[] rawData;

    internal uint GetImageWidth()
    {
        return this.imageWidth;
    }

    internal void SetImageWidth(uint value)
    {
        this.imageWidth = value;
    }

    internal uint GetImageHeight()
    {
        return this.imageHeight;
    }

    internal void SetImageHeight(uint value)
    {
        this.imageHeight = value;
    }

    internal uint GetColorCount()
    {
        return this.colorCount;
    }

    internal void SetColorCount(uint value)
    {
        this.colorCount = value;
    }

    internal ushort GetPlanes()
    {
        return this.planes;
    }

    internal void SetPlanes(ushort value)
    {
        this.planes = value;
    }

    internal uint GetXResolution()
    {
        return this.xResolution;
    }

    internal void SetXResolution(uint value)
    {
        this.xResolution = value;
    }

    internal uint GetYResolution()
    {
        return this.yResolution;
    }

    internal void SetYResolution(uint value)
    {
        this.yResolution = value;
    }

    internal uint GetDataSize()
    {
        return this.dataSize;
    }

    internal void SetDataSize(uint value)
    {
        this.dataSize = value;
    }

    internal uint GetDataOffset()
    {
        return this.dataOffset;
    }

    internal void SetDataOffset(uint value)
    {
        this.dataOffset = value;
    }

    internal uint GetImportantColors()
    {
        return this.importantColors;
    }

    internal void SetImportantColors(uint value)
    {
        this.importantColors = value;
    }

    internal byte[] GetPixelData()
    {
        return this.pixelData;
    }

    internal void SetPixelData(byte[] value)
    {
        this.pixelData = value;
    }

    public bool GetUseRawData()
    {
        return this.useRawData;
    }

    public void SetUseRawData(bool value)
    {
        this.useRawData = value;
    }

    public byte[] GetRawData()
    {
        return this.rawData;
    }

    public void SetRawData(byte[] value)
    {
        this.rawData = value;
    }
}
/// <summary>
/// Plain holder for two points and two 16-bit indices, with no checks on the setters.
/// </summary>
internal sealed class PairRecord4 : RecordBase3
{
    private IntegerPoint firstItem;

    private IntegerPoint secondItem;

    private ushort firstIndex;

    private ushort secondIndex;

    internal IntegerPoint GetFirstItem()
    {
        return this.firstItem;
    }

    internal void SetFirstItem(IntegerPoint value)
    {
        this.firstItem = value;
    }

    internal IntegerPoint GetSecondItem()
    {
        return this.secondItem;
    }

    internal void SetSecondItem(IntegerPoint value)
    {
        this.secondItem = value;
    }

    internal ushort GetFirstIndex()
    {
        return this.firstIndex;
    }

    internal void SetFirstIndex(ushort value)
    {
        this.firstIndex = value;
    }

    internal ushort GetSecondIndex()
    {
        return this.secondIndex;
    }

    internal void SetSecondIndex(ushort value)
    {
        this.secondIndex = value;
    }
}
/// <summary>
/// Wraps the incoming key in a UsfHolder, reads a GridBox from the stream into it, and hands the
/// holder back through the ref parameter. It always reports success.
/// </summary>
internal sealed class ModelReader3 : FrameReader
{
    internal override bool TryReadFrame(ref FileCacheKey key, System.IO.Stream stream)
    {
        System.IO.BinaryReader binaryReader = new System.IO.BinaryReader(stream);
        UsfHolder holder = new UsfHolder(key);
        // The cast throws InvalidCastException if ReadEntity returns anything other than a
        // GridBox.
        holder.SetUsf((GridBox)new QuadIntReader().ReadEntity(binaryReader));
        key = holder;
        return true;
    }
}
/// <summary>
/// Skips the payload by seeking Offset bytes forward from the current position, without reading it
/// and without changing the header. Stream.Seek throws NotSupportedException on streams that cannot
/// seek.
/// </summary>
internal sealed class PayloadSkipper : StreamHeaderCodec
{
    internal override bool ReadInto(ref PacketHeader3 header, System.IO.Stream stream)
    {
        stream.Seek((long)header.Offset(), System.IO.SeekOrigin.Current);
        return true;
    }
}
/// <summary>
/// The record's flag bit selects the payload layout. When set, the pen is read as a short-based
/// rectangle; when clear, it is read as a float-based rectangle.
/// </summary>
internal sealed class DualFormatReader : StreamHeaderCodec
{
    internal override bool ReadInto(ref PacketHeader3 header, System.IO.Stream stream)
    {
        DrawEllipseRecord record = new DrawEllipseRecord(header);
        System.IO.BinaryReader binaryReader = new System.IO.BinaryReader(stream);
        if (record.GetFlagBit())
        {
            record.SetPen((ShortVector4)new ShortRectangleReader().ReadPayload(binaryReader));
        }
        else
        {
            record.SetPen((FloatRect3)new Vector3Reader().ReadPayload(binaryReader));
        }
        // The caller's header is replaced by the decoded record, which was built from the original
        // header.
        header = record;
        return true;
    }
}
/// <summary>
/// Returns true when bytes were fully written and false when the record is refused.
/// </summary>
internal sealed class RecordWriter28 : SizedRecordWriter3
{
    protected override bool WriteRecord(RecordBase3 record, System.IO.BinaryWriter writer)
    {
        BitmapHeaderData header = (BitmapHeaderData)record;
        // If UseRawData is set but RawData is null, control falls through to the field-based
        // encoding below.
        if (header.GetUseRawData())
        {
            if (header.GetRawData() != null)
            {
                writer.Write(header.GetRawData());
                return true;
            }
        }
        // When GetFlags5 is below 34, the record is refused before anything is written.
        if (header.GetFlags5() < 34)
        {
            return false;
        }
        // Three fixed 32-bit values are written first, then planes (2 bytes), the two resolutions
        // and the data size, which makes 26 bytes before the size check.
        writer.Write(1128680791u);
        writer.Write(1u);
        writer.Write(65536u);
        writer.Write(header.GetPlanes());
        writer.Write(header.GetXResolution());
        writer.Write(header.GetYResolution());
        writer.Write(header.GetDataSize());
        // The size check runs after the size has been written. For sizes above 8192, the method
        // returns false with those 26 bytes already in the writer. Width, height and color count
        // are not part of this encoding.
        if (header.GetDataSize() > 8192u)
        {
            return false;
        }
        writer.Write(header.GetDataOffset());
        writer.Write(header.GetImportantColors());
        // BinaryWriter.Write throws ArgumentNullException when pixel data is null.
        writer.Write(header.GetPixelData());
        return true;
    }
}
internal sealed class AnchorRecord : ShapeRecord5
{
    private VisibilityMode2 anchor;

    private PackedColor5 label;

    private short startValue;

    private short endValue;

    public VisibilityMode2 GetAnchor()
    {
        return this.anchor;
    }

    public void SetAnchor(VisibilityMode2 value)
    {
        this.anchor = value;
    }

    public PackedColor5 GetLabel()
    {
        return this.label;
    }

    public void SetLabel(PackedColor5 value)
    {
        this.label = value;
    }

    public short GetStartValue()
    {
        return this.startValue;
    }

    public void SetStartValue(short value)
    {
        this.startValue = value;
    }

    public short GetEndValue()
    {
        return this.endValue;
    }

    public void SetEndValue(short value)
    {
        this.endValue = value;
    }
}
/// <summary>
/// Writes only the shared header through BinaryPayloadWriter.WriteHeader and always reports
/// success.
/// </summary>
internal sealed class ItemWriter3 : BinaryPayloadWriter
{
    internal override bool WriteBody(FileCacheKey key, System.IO.BinaryWriter writer)
    {
        BinaryPayloadWriter.WriteHeader(key, writer);
        return true;
    }
}
internal sealed class LevelRecord : ShapeRecord5
{
    private RasterOp data;

    private short depth;

    internal RasterOp GetData()
    {
        return this.data;
    }

    internal void SetData(RasterOp value)
    {
        this.data = value;
    }

    internal short GetDepth()
    {
        return this.depth;
    }

    internal void SetDepth(short value)
    {
        this.depth = value;
    }
}
/// <summary>
/// Returns the first channel unchanged whenever the second is smaller. For example, first 200 and
/// second 100 gives 200.
/// </summary>
internal sealed class SampleSelector : ColorBlenderBase2
{
    public override byte BlendChannel(byte first, byte second, byte third, byte fourth, byte fifth)
    {
        if (second < first)
        {
            return first;
        }
        // In the other case the arguments go to dpsn in a different order, with the third argument
        // passed last.
        return this.dpsn(first, second, fourth, fifth, third);
    }
}
/// <summary>
/// Copies colors into the region in row-major order, taking one color per pixel, and mirrors each
/// row horizontally within the full buffer width. Colors must hold at least region width times
/// region height entries.
/// </summary>
internal sealed class PixelBlitter : CachedRasterBuffer
{
    public override void FillRegion(ZenviNor.Rectangle region, int[] colors, ZenviNor.Point sourcePoint, ZenviNor.Point destinationPoint)
    {
        int width = this.GetSize().Width;
        int index = 0;
        int regionWidth = region.Width;
        int regionHeight = region.Height;
        int top = region.Top;
        int left = region.Left;
        // If an in-memory pixel list exists it is written directly. Otherwise the pixels go to the
        // backing stream at 4 bytes each.
        System.Collections.Generic.IList<int> pixels = this.GetPixels();
        if (pixels != null)
        {
            for (int row = 0; row < regionHeight; row++)
            {
                for (int column = 0; column < regionWidth; column++)
                {
                    // Mirroring example: with buffer width 10, left 2 and column 0, x becomes 10 -
                    // 2 - 1 = 7.
                    int x = width - (column + left) - 1;
                    int rowOffset = (row + top) * width;
                    pixels[x + rowOffset] = colors[index++];
                }
            }
            return;
        }
        for (int row = 0; row < regionHeight; row++)
        {
            for (int column = 0; column < regionWidth; column++)
            {
                int x = width - (column + left) - 1;
                int rowOffset = (row + top) * width;
                // Continuing the example at row 1 and top 0, the pixel index is 7 + 10 = 17, so
                // the byte position is 68.
                int position = (x + rowOffset) * 4;
                this.GetStream().Seek(position, ZenviNor.SeekOrigin.Begin);
                // BitConverter.GetBytes uses the machine's byte order, so the stored byte order
                // follows the host.
                this.GetStream().Write(System.BitConverter.GetBytes(colors[index++]), 0, 4);
            }
        }
    }
}
[System.Serializable]
internal static class PolygonTriangulator3
{
    /// <summary>
    /// Drops one coordinate of the 3D point, keeping the two components at the given axis indices.
    /// </summary>
    private static Vector24 Project(Vector33 point, int firstAxis, int secondAxis)
    {
        return new Vector24(point[firstAxis], point[secondAxis]);
    }

    /// <summary>
    /// Gives the z component of the 2D cross product. Its sign tells which way the second vector
    /// turns from the first.
    /// </summary>
    private static float Cross(Vector24 first, Vector24 second)
    {
        return first.X * second.Y - first.Y * second.X;
    }

    /// <summary>
    /// Wraps an index into the list so that neighbour lookups work at both ends: -1 maps to the
    /// last element, and Count maps to element 0. Callers only pass indices from -1 to Count.
    /// </summary>
    private static int GetWrapped(System.Collections.Generic.List<int> list, int index)
    {
        if (index >= list.Count)
        {
            return list[index % list.Count];
        }
        if (index < 0)
        {
            return list[index % list.Count + list.Count];
        }
        return list[index];
    }

    /// <summary>
    /// Barycentric test for a point against a triangle. The inequalities are strict, so points on
    /// an edge or at a corner do not count as inside.
    /// </summary>
    private static bool IsInsideTriangle(Vector24 point, Vector24 corner, Vector24 second, Vector24 third)
    {
        Vector24 edge1 = second - corner;
        Vector24 edge2 = third - corner;
        Vector24 offset = point - corner;
        float dot11 = Vector24.Dot(edge1, edge1);
        float dot12 = Vector24.Dot(edge1, edge2);
        float dot1p = Vector24.Dot(edge1, offset);
        float dot22 = Vector24.Dot(edge2, edge2);
        float dot2p = Vector24.Dot(edge2, offset);
        // The denominator is zero for a degenerate triangle. Float division then gives infinity or
        // NaN rather than throwing.
        float inverse = 1f / (dot11 * dot22 - dot12 * dot12);
        float u = (dot22 * dot1p - dot12 * dot2p) * inverse;
        float v = (dot11 * dot2p - dot12 * dot1p) * inverse;
        return u > 0f && v > 0f && u + v < 1f;
    }

    /// <summary>
    /// Ear clipping: returns vertex indices in groups of three, one group per triangle. A polygon
    /// of exactly three vertices is returned as the same list instance, not a copy.
    /// </summary>
    public static System.Collections.Generic.List<int> Triangulate(System.Collections.Generic.List<Vector33> points, System.Collections.Generic.List<int> polygon, Vector33 normal)
    {
        if (polygon.Count == 3)
        {
            return polygon;
        }
        int firstAxis;
        int secondAxis;
        // A polygon with n vertices gives n - 2 triangles, so 3(n - 2) indices. The remaining list
        // is a copy, so the caller's polygon is never modified.
        System.Collections.Generic.List<int> result = new System.Collections.Generic.List<int>((polygon.Count - 2) * 3);
        System.Collections.Generic.List<int> remaining = new System.Collections.Generic.List<int>(polygon);
        float absX = System.Math.Abs(normal.cakg);
        float absY = System.Math.Abs(normal.cakh);
        float absZ = System.Math.Abs(normal.caki);
        firstAxis = 0;
        secondAxis = 1;
        float normalComponent = normal.caki;
        // Projects onto the plane that drops the normal's largest component. For normal (0,0,1),
        // axes 0 and 1 are kept; for (-5,1,2), axes 1 and 2 are kept.
        if (absX > absY)
        {
            if (absX > absZ)
            {
                firstAxis = 1;
                secondAxis = 2;
                normalComponent = normal.cakg;
            }
        }
        else if (absY > absZ)
        {
            firstAxis = 2;
            secondAxis = 0;
            normalComponent = normal.cakh;
        }
        // A negative dominant component swaps the axes, so (-5,1,2) ends up using axes 2 and 1.
        // This keeps the projected winding consistent with the sign test below.
        if (normalComponent < 0)
        {
            int swap = firstAxis;
            firstAxis = secondAxis;
            secondAxis = swap;
        }
        while (remaining.Count > 3)
        {
            bool found = false;
            for (int i = 0; i < remaining.Count; i++)
            {
                int current = remaining[i];
                // Every vertex whose turn is not positive is an ear candidate, including collinear
                // turns and NaN results.
                int previous = PolygonTriangulator3.GetWrapped(remaining, i - 1);
                int next = PolygonTriangulator3.GetWrapped(remaining, i + 1);
                Vector24 currentPoint = PolygonTriangulator3.Project(points[current], firstAxis, secondAxis);
                Vector24 previousPoint = PolygonTriangulator3.Project(points[previous], firstAxis, secondAxis);
                Vector24 nextPoint = PolygonTriangulator3.Project(points[next], firstAxis, secondAxis);
                float cross = PolygonTriangulator3.Cross(previousPoint - currentPoint, nextPoint - currentPoint);
                if (!(cross > 0))
                {
                    bool isEar = true;
                    // The containment test checks every vertex of the original polygon, not only
                    // those still remaining, and skips the triangle's own three vertices.
                    for (int j = 0; j < polygon.Count; j++)
                    {
                        int other = polygon[j];
                        if (other != current && other != previous && other != next && PolygonTriangulator3.IsInsideTriangle(PolygonTriangulator3.Project(points[other], firstAxis, secondAxis), currentPoint, previousPoint, nextPoint))
                        {
                            isEar = false;
                            break;
                        }
                    }
                    if (isEar)
                    {
                        result.Add(previous);
                        result.Add(current);
                        result.Add(next);
                        // Clipping removes only the middle vertex. The loop then restarts from
                        // index 0 on the smaller list.
                        remaining.RemoveAt(i);
                        found = true;
                        break;
                    }
                }
            }
            // If a full pass finds no ear, clipping stops and the first three remaining vertices
            // form the final triangle. Any other remaining vertices are left out of the result.
            if (!found)
            {
                break;
            }
        }
        // Fewer than three input vertices reach this point with too few entries and throw
        // ArgumentOutOfRangeException.
        result.Add(remaining[0]);
        result.Add(remaining[1]);
        result.Add(remaining[2]);
        return result;
    }

    /// <summary>
    /// Uses the value returned by Vector33.Centroid for the polygon's points as the projection
    /// normal, then triangulates as above.
    /// </summary>
    public static System.Collections.Generic.List<int> Triangulate(System.Collections.Generic.List<Vector33> points, System.Collections.Generic.List<int> polygon)
    {
        Vector33 normal = Vector33.Centroid(points, polygon);
        return PolygonTriangulator3.Triangulate(points, polygon, normal);
    }
}
/// <summary>
/// Sets the reader's fill mode to Winding. A null reader is ignored.
/// </summary>
internal sealed class WindingRuleApplier : NamedReference
{
    internal override void Accept(DocumentReader3 reader)
    {
        if (reader == null)
        {
            return;
        }
        reader.ApplyToContext(PolygonFillMode.Winding);
    }
}
/// <summary>
/// Swaps the top two items on the reader's stack. With fewer than two items, or a null reader, it
/// does nothing.
/// </summary>
internal sealed class PathEndpointSwapper : NamedReference
{
    internal override void Accept(DocumentReader3 reader)
    {
        if (reader == null)
        {
            return;
        }
        if (reader.GetItemCount() < 2)
        {
            return;
        }
        // Example: with B on top of A, first is B and second is A. Pushing B and then A leaves A
        // on top, followed by B.
        TypedValue first = reader.PopItem();
        TypedValue second = reader.PopItem();
        reader.PushItem(first);
        reader.PushItem(second);
    }
}
