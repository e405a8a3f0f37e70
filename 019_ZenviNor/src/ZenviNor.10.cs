/// <summary>
/// Reads fixed-layout binary records field by field from a BinaryReader, writes CAD entity and
/// object attributes in a fixed order, and serializes a few drawing records to binary streams. A
/// bucket queue orders scene nodes by opacity in half-octave steps and returns them starting from
/// the lowest opacity. A spline drawable turns its stored control data into sampled 3D points. The
/// remaining types are small factories and adapters: they create IFC types or entities, pop call
/// operands off a reader stack, register a handle, or invoke a stored delegate with saved
/// arguments. Every reader depends on strict field order, because each one consumes the stream
/// sequentially.
/// </summary>
internal struct ModelTransform : IAbfkProvider, RecordBase6 {

    /// <summary>
    /// Set only by Read, from the leading FlaggedRecord. Read also passes it to
    /// RecordReader7.ReadRecords, so it must be read before Items.
    /// </summary>
    private FlaggedRecord page;

    private SectionHeader header;

    public double Scale;

    public double Offset;

    /// <summary>
    /// Read allocates a new array with exactly four entries each time, replacing any earlier array.
    /// </summary>
    public double[] Coefficients;

    public Point3D5 Bounds;

    public ColorTable2[] Items;

    public FlaggedRecord GetPage() {
        return page;
    }

    private void SetPage(FlaggedRecord value) {
        page = value;
    }

    public SectionHeader GetAbfk() {
        return header;
    }

    private void SetHeader(SectionHeader value) {
        header = value;
    }

    /// <summary>
    /// Consumes the stream in this order: page record, section header, Scale, Offset, four
    /// coefficient doubles, the bounds point, then the item records. BinaryReader reads each double
    /// as 8 little-endian bytes, so the six doubles span 48 bytes. Because this is a struct, the
    /// returned copy carries the filled fields, and callers use that return value.
    /// </summary>
    public ModelTransform Read(System.IO.BinaryReader reader) {
        FlaggedRecord record;
        record = default(FlaggedRecord);
        // ReadFrom is called on a default instance, and its return value is what gets stored,
        // following the same read-and-return pattern as this struct's own Read.
        SetPage(record.ReadFrom(reader));
        SectionHeader section;
        section = default(SectionHeader);
        SetHeader(section.Read(reader));
        Scale = reader.ReadDouble();
        Offset = reader.ReadDouble();
        Coefficients = new double[4];
        int index;
        for (index = 0; index < 4; index++) {
            Coefficients[index] = reader.ReadDouble();
        }

        Point3D5 bounds;
        bounds = default(Point3D5);
        Bounds = bounds.Read(reader);
        // Items is read last, so the record reader starts at the byte right after the bounds point
        // and receives the page record read first.
        Items = RecordReader7.ReadRecords(reader, GetPage(), false);
        return this;
    }
}
/// <summary>
/// Writes a shape entity after the common entity fields from the base writer. NaN in Thickness,
/// RotationAngle, RelativeXScale or ObliqueAngle means that value is left out of the output.
/// </summary>
internal sealed class CadShapeWriter : EntityWriterBase2 {

    protected override void WriteCommonFields(ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase entity, CadFileWriter writer) {
        // The cast throws InvalidCastException if this writer is handed any entity other than
        // CadShape.
        ZenviNor.FileFormats.Cad.CadObjects.CadShape shape = (ZenviNor.FileFormats.Cad.CadObjects.CadShape)entity;
        // Base fields go out before the code-100 marker written next, so the output order is
        // common data, then the marker, then the shape data.
        base.WriteCommonFields(entity, writer);
        writer.WriteAttribute(100, ResourceStrings2.GetString(-923318337));
        if (!double.IsNaN(shape.Thickness)) {
            writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad039, shape.Thickness, false);
        }

        // Insertion point, size and name are written unconditionally, unlike the NaN-guarded
        // values around them.
        writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad010, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad020, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad030, shape.InsertionPoint);
        writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad040, shape.Size, false);
        writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad002, shape.Name);
        if (!double.IsNaN(shape.RotationAngle)) {
            writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad050, shape.RotationAngle, false);
        }

        if (!double.IsNaN(shape.RelativeXScale)) {
            writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad041, shape.RelativeXScale, false);
        }

        if (!double.IsNaN(shape.ObliqueAngle)) {
            writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad051, shape.ObliqueAngle, false);
        }

        writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad210, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad220, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad230, shape.ExtrusionDirection);
    }
}
/// <summary>
/// Same pattern as the shape writer: common fields, a code-100 marker, then the underlay fields,
/// with any NaN scale component skipped.
/// </summary>
internal sealed class CadUnderlayWriter : EntityWriterBase2 {

    protected override void WriteCommonFields(ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase entity, CadFileWriter writer) {
        ZenviNor.FileFormats.Cad.CadObjects.CadUnderlay underlay = (ZenviNor.FileFormats.Cad.CadObjects.CadUnderlay)entity;
        base.WriteCommonFields(entity, writer);
        writer.WriteAttribute(100, ResourceStrings2.GetString(-923318485));
        writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad340, underlay.AcDbUnderlayDefinitionObjectId);
        writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad010, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad020, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad030, underlay.InsertionPoint);
        if (!double.IsNaN(underlay.ScaleX)) {
            writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad041, underlay.ScaleX, false);
        }

        if (!double.IsNaN(underlay.ScaleY)) {
            writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad042, underlay.ScaleY, false);
        }

        if (!double.IsNaN(underlay.ScaleZ)) {
            writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad043, underlay.ScaleZ, false);
        }

        // RotationAngle has no NaN guard, so it is written even when it is NaN.
        writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad050, underlay.RotationAngle, false);
        writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad210, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad220, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad230, underlay.ExtrusionDirection);
        writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad280, underlay.DisplayFlags);
        writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad281, underlay.Contrast);
        writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad282, underlay.Fade);
        // Each point adds one X and one Y attribute, in list order. An empty Points2d writes
        // nothing, and three points give six attributes alternating X and Y.
        foreach (ZenviNor.FileFormats.Cad.CadObjects.Cad2DPoint point in underlay.Points2d) {
            writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad011, point.X, false);
            writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad021, point.Y, false);
        }
    }
}
/// <summary>
/// Writes a multileader style object: a type name from the resource table, then a long fixed
/// sequence of style fields after the base subclass data.
/// </summary>
internal sealed class CadMLeaderStyleWriter : CadObjectWriter2 {

    protected override string GetTypeName() {
        return ResourceStrings2.GetString(-923318855);
    }

    /// <summary>
    /// Base subclass data is written before the cast, so an object of the wrong type fails only
    /// after the base fields have already reached the writer.
    /// </summary>
    protected override void WriteSubclassData(ZenviNor.FileFormats.Cad.CadObjects.CadBaseObject obj, CadFileWriter writer) {
        base.WriteSubclassData(obj, writer);
        ZenviNor.FileFormats.Cad.CadObjects.CadMLeaderStyleObject style = (ZenviNor.FileFormats.Cad.CadObjects.CadMLeaderStyleObject)obj;
        // Every field goes through WriteOptionalAttribute in this exact sequence, so the statement
        // order here is the output order of the style's attributes.
        writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad005, style.LeaderId);
        writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad179, style.TextAttachmentPoint);
        writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad170, style.LeaderLineType);
        writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad171, style.LeaderLineWeight);
        writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad172, style.ContentType);
        writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad090, style.PropertyOverrideFlag);
        writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad040, style.ScaleFactor);
        writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad041, style.DoglegLength);
        writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad173, style.TextLeftAttachmentType);
        writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad091, style.LeadeLineColor);
        writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad340, style.LeaderLineTypeId);
        writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad092, style.TextColor);
        writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad290, style.EnableLanding);
        writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad042, style.ArrowheadSize);
        writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad291, style.EnableDogleg);
        writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad043, style.BlockContentRotation);
        writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad003, style.StyleName);
        writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad341, style.ArrowheadId);
        writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad044, style.BlockAttributeWidth);
        writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad300, style.BlockContentName);
        writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad342, style.LeaderStyleId);
        writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad174, style.TextAngleType);
        writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad178, style.TextAlignInIPE);
        writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad175, style.TextAlignmentType);
        writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad176, style.BlockContentConnectionType);
        writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad093, style.BlockContentColor);
        writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad045, style.TextHeight);
        writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad292, style.EnableFrameText);
        writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad297, style.EnableAnnotative);
        writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad046, style.LandingGap);
        writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad343, style.BlockContentId);
        writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad094, style.ArrowheadIndex);
        writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad047, style.FirstSegmentAngle);
        writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad049, style.SecondSegmentAngle);
        writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad140, style.LandingDistance);
        writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad293, style.EnableAnnotationScale);
        writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad141, style.TextWidth);
        writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad294, style.TextDirectionNegative);
        writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad177, style.BlockAttributeIndex);
        writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad142, style.ContentScale);
        writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad295, style.EnableOverallScale);
        writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad296, style.EnableUseDefaultContent);
        writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad143, style.OverallScale);
        writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad271, style.TextAttachmentDirection);
        writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad272, style.BottomTextAttachmentDirection);
        writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad273, style.TopTextAttachmentDirection);
        writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad298, style.EnableBlockUpdate);
    }
}
/// <summary>
/// Holds a list of OBJ vertex indices that starts empty. GetItems hands out the live list, so
/// callers that add to it change this object's contents.
/// </summary>
internal sealed class VertexIndexList {

    private System.Collections.Generic.List<ZenviNor.FileFormats.Obj.VertexData.Index.ObjVertexIndex> items = new System.Collections.Generic.List<ZenviNor.FileFormats.Obj.VertexData.Index.ObjVertexIndex>();

    public VertexIndexList() {
    }

    public System.Collections.Generic.List<ZenviNor.FileFormats.Obj.VertexData.Index.ObjVertexIndex> GetItems() {
        return items;
    }

    /// <summary>
    /// Replaces the reference outright and drops the previous list. A null argument makes GetItems
    /// return null.
    /// </summary>
    public void SetItems(System.Collections.Generic.List<ZenviNor.FileFormats.Obj.VertexData.Index.ObjVertexIndex> value) {
        items = value;
    }
}
/// <summary>
/// Handles a call operation by taking a target and two operands off the reader's stack and
/// connecting them.
/// </summary>
internal sealed class ReferenceCallHandler : NamedReference {

    internal override void Accept(DocumentReader3 reader) {
        // A null reader is ignored rather than reported.
        if (reader == null) {
            return;
        }

        // Pops come in reverse of push order: the last value pushed is the second operand, and the
        // target sits beneath both operands.
        TypedValue second = reader.PopItem();
        TypedValue first = reader.PopItem();
        TypedValue target = reader.PopItem();
        // If the target is not IConnectable, the exception is thrown after all three values have
        // been popped, so they are not put back on the stack.
        if (target is IConnectable) {
            ((IConnectable)target).Connect2(first, second);
        } else {
            throw new System.Exception(ResourceStrings2.GetString(-923441398));
        }
    }
}
/// <summary>
/// Approximate priority queue of scene nodes keyed by opacity, using 4096 buckets that each span
/// half a power of two. Nodes in one bucket form a FIFO chain linked through their Parent
/// reference. The non-empty buckets form a descending chain through nextBucket.
/// </summary>
internal sealed class BucketQueue {

    /// <summary>
    /// First node of each bucket's chain, or null when the bucket is empty. A null head is how
    /// Insert detects that a bucket must be linked into the chain.
    /// </summary>
    private readonly SceneNode[] heads;

    /// <summary>
    /// Last node of each bucket. Insert uses it to append in constant time, and Remove uses it to
    /// detect that the popped node emptied its bucket.
    /// </summary>
    private readonly SceneNode[] tails;

    /// <summary>
    /// For each non-empty bucket, the index of the next lower non-empty bucket; -1 ends the chain.
    /// </summary>
    private readonly int[] nextBucket;

    /// <summary>
    /// Highest non-empty bucket index, which Remove serves from; -1 means the queue is empty.
    /// </summary>
    private int topBucket;

    private int count;

    internal BucketQueue() {
        heads = new SceneNode[4096];
        tails = new SceneNode[4096];
        nextBucket = new int[4096];
        topBucket = -1;
        SetCount(0);
    }

    /// <summary>
    /// Threshold that splits each octave of the ratio into two half-octave levels.
    /// </summary>
    private static readonly double Sqrt2 = 1.4142135623730951;

    internal int Count() {
        return count;
    }

    private void SetCount(int value) {
        count = value;
    }

    internal void Insert(SceneNode node) {
        int bucket;
        double ratio;
        int level;
        double factor;
        int probe, step;
        bool aboveOne;
        // Count is raised before the node is placed and lowered by Remove, so it equals nodes
        // inserted minus nodes removed.
        int current = Count();
        SetCount(current + 1);
        // Folding opacities below 1 to their reciprocal lets one loop measure distance from 1 in
        // either direction. For example, 0.1 and 10 both give a ratio of 10.
        if (node.GetOpacity() >= 1d) {
            ratio = node.GetOpacity();
            aboveOne = true;
        } else {
            ratio = 1d / node.GetOpacity();
            aboveOne = false;
        }

        // Each pass divides ratio by a power of two found by repeated squaring and adds that
        // exponent to level. The loop ends with ratio in (1, 2] and the original ratio equal to
        // 2^level times the remainder. For ratio 10, the first pass uses factor 0.25 (level 2,
        // ratio 2.5), the second uses 0.5 (level 3, ratio 1.25), and the loop stops.
        level = 0;
        while (ratio > 2d) {
            step = 1;
            factor = 0.5;
            for (; ratio * factor * factor > 1d; factor *= factor) {
                step *= 2;
            }

            level += step;
            ratio *= factor;
        }

        // Doubling the level and adding one when the remainder exceeds √2 gives half-octave steps.
        // For ratio 10, the remainder is 1.25, so the level is 2·3+0 = 6, and opacity 10 lands in
        // bucket 2041 while opacity 0.1 lands in 2054.
        level = System.Math.Min(2 * level + (ratio > Sqrt2 ? 1 : 0), 2047);
        // Opacities of 1 or more count down from 2047, and those below 1 count up from 2048. This
        // keeps one ascending order across both halves, and the level is capped at 2047 so the
        // bucket stays inside the array.
        if (aboveOne) {
            bucket = 2047 - level;
        } else {
            bucket = 2048 + level;
        }

        // Only an empty bucket needs linking into the nextBucket chain; a non-empty one just
        // appends after its tail.
        if (heads[bucket] == null) {
            // A bucket above the current top becomes the new head of the chain and points at the
            // old top, or at -1 when the queue was empty.
            if (bucket > topBucket) {
                nextBucket[bucket] = topBucket;
                topBucket = bucket;
            } else {
                // Otherwise scan upward to the nearest non-empty bucket and splice this one in
                // after it. The scan always stops, because topBucket is non-empty and lies above
                // this bucket.
                probe = bucket + 1;
                for (; heads[probe] == null; probe++) {
                }

                nextBucket[bucket] = nextBucket[probe];
                nextBucket[probe] = bucket;
            }

            heads[bucket] = node;
        } else {
            tails[bucket].SetParent(node);
        }

        tails[bucket] = node;
        // Clearing Parent ends the chain at the new tail, so Remove reads null after a bucket's
        // last node.
        node.SetParent(null);
    }

    /// <summary>
    /// Builds a new SceneNode from the given parts and queues it under the given opacity.
    /// </summary>
    internal void Insert(ref MeshCorner transform, double opacity, RoundedPoint2D shadow, RoundedPoint2D outline, RoundedPoint2D fill) {
        SceneNode node = new SceneNode();
        node.SetTransform(transform);
        node.SetOpacity(opacity);
        node.SetShadow(shadow);
        node.SetOutline(outline);
        node.SetFill(fill);
        Insert(node);
    }

    /// <summary>
    /// Returns null when the queue is empty. Otherwise it takes the oldest node of the highest
    /// bucket, which holds the lowest opacities. Nodes that share a bucket come out in insertion
    /// order, not sorted by exact opacity.
    /// </summary>
    internal SceneNode Remove() {
        if (topBucket < 0) {
            return null;
        }

        int current = Count();
        SetCount(current - 1);
        SceneNode node = heads[topBucket];
        heads[topBucket] = node.GetParent();
        // When the popped node was also the tail, the bucket is now empty and the top moves to the
        // next lower non-empty bucket. The old tails entry stays behind, and Insert overwrites it
        // because the null head sends the next node down the relinking path.
        if (object.ReferenceEquals(node, tails[topBucket])) {
            topBucket = nextBucket[topBucket];
        }

        return node;
    }
}
/// <summary>
/// Pairs a callback with an argument array fixed at construction. Every Invoke passes that same
/// array, so changes the callback makes to its elements carry over to later calls.
/// </summary>
internal sealed class DelegateInvoker {

    private readonly object[] arguments;

    private readonly DelegateInvoker.Callback callback;

    public DelegateInvoker(DelegateInvoker.Callback callback, params object[] arguments) {
        this.callback = callback;
        this.arguments = arguments;
    }

    public MemoryBlock[] Invoke() {
        return callback.Invoke(arguments);
    }

    public delegate MemoryBlock[] Callback(params object[] args);
}
/// <summary>
/// Supplies the attribute name from the resource string table, looking it up again on every call.
/// </summary>
internal sealed class CadTypeName : ResolverBase {

    internal override string GetAttributeName() {
        return ResourceStrings2.GetString(-923395197);
    }
}
internal sealed partial class SplineCurve : BoundedDrawable2 {

    protected override DrawableKind GetFlags() {
        return DrawableKind.Spline;
    }

    /// <summary>
    /// Fill rules 2, 3 and 4 hand the control data to the matching CurveGeometry builder. Any other
    /// rule splits the curve into Bézier segments using the knot values and samples each segment at
    /// evenly spaced parameters. A new list is built on each call, and every returned point has W
    /// set to 1.
    /// </summary>
    public override System.Collections.Generic.List<ZenviNor.Primitives.Point3D> GetPoints() {
        BrushParameters parameters = (BrushParameters)GetContainer();
        System.Collections.Generic.List<ZenviNor.Primitives.Point3D> result = new System.Collections.Generic.List<ZenviNor.Primitives.Point3D>();
        if (parameters.GetFillRule() == 2 || (parameters.GetFillRule() == 3 || parameters.GetFillRule() == 4)) {
            System.Collections.Generic.List<ZenviNor.Primitives.Point3D> controlPoints = new System.Collections.Generic.List<ZenviNor.Primitives.Point3D>();
            for (int pointIndex = 0; pointIndex < parameters.GetPointCount(); pointIndex++) {
                // XCoordinates stores points as consecutive x, y, z triples, so point i reads
                // entries 3i to 3i+2; the array must hold at least three times PointCount values.
                controlPoints.Add(new ZenviNor.Primitives.Point3D((double)parameters.GetXCoordinates()[pointIndex * 3], (double)parameters.GetXCoordinates()[pointIndex * 3 + 1], (double)parameters.GetXCoordinates()[pointIndex * 3 + 2], 1d));
            }

            float[] weights = null;
            // Weights are used only when ShapeType shares a bit with Kind5; otherwise null goes to
            // the builder.
            if ((parameters.GetShapeType() & parameters.GetKind5()) != 0) {
                weights = parameters.GetYCoordinates();
            }

            ZenviNor.Primitives.Point3D[] curvePoints;
            bool built;
            if (parameters.GetFillRule() == 2) {
                built = CurveGeometry.TryBuildType2Curve(parameters.GetPointCount(), parameters.GetControlValues(), weights, controlPoints.ToArray(), out curvePoints);
            } else if (parameters.GetFillRule() == 3) {
                built = CurveGeometry.TryBuildType3Curve(parameters.GetPointCount(), parameters.GetControlValues(), weights, controlPoints.ToArray(), out curvePoints);
            } else {
                built = CurveGeometry.TryBuildType4Curve(parameters.GetPointCount(), parameters.GetControlValues(), weights, controlPoints.ToArray(), out curvePoints);
            }

            // A failed build leaves the result empty rather than throwing.
            if (built) {
                foreach (ZenviNor.Primitives.Point3D point in curvePoints) {
                    result.Add(new ZenviNor.Primitives.Point3D(point.X, point.Y, point.Z, 1d));
                }
            }
        } else {
            System.Collections.Generic.List<ZenviNor.Primitives.Point3D> weightedPoints = new System.Collections.Generic.List<ZenviNor.Primitives.Point3D>();
            for (int pointIndex = 0; pointIndex < parameters.GetPointCount(); pointIndex++) {
                float weight = 1f;
                if ((parameters.GetShapeType() & parameters.GetKind5()) != 0) {
                    // With the weight bit set, YCoordinates holds one weight per point, indexed
                    // directly by point number rather than by triple.
                    weight = parameters.GetYCoordinates()[pointIndex];
                }

                weightedPoints.Add(new ZenviNor.Primitives.Point3D((double)parameters.GetXCoordinates()[pointIndex * 3], (double)parameters.GetXCoordinates()[pointIndex * 3 + 1], (double)parameters.GetXCoordinates()[pointIndex * 3 + 2], (double)weight));
            }

            System.Collections.Generic.List<double> knots = new System.Collections.Generic.List<double>();
            // Control values serve as the knot vector in this branch, converted from float to
            // double.
            foreach (float knot in parameters.GetControlValues()) {
                knots.Add((double)knot);
            }

            foreach (ZenviNor.Primitives.Point3D[] segment in CurveGeometry.SplitIntoBezierSegments(knots.ToArray(), weightedPoints.ToArray(), parameters.GetMinValue(), parameters.GetMaxValue(), parameters.GetFillRule())) {
                // step runs from 0 through 10 inclusive, so each segment yields 11 samples at t =
                // 0, 0.1, …, 1.0. Three segments give 33 points.
                for (int step = 0; step <= 10; step++) {
                    float t = step / 10f;
                    uint index = 0u;
                    // The segment's degree is one less than its point count, so a four-point
                    // segment is evaluated as a cubic.
                    uint degree = (uint)(segment.Length - 1);
                    double x = 0d;
                    double y = 0d;
                    double z = 0d;
                    foreach (ZenviNor.Primitives.Point3D point in segment) {
                        // Each coordinate is the sum of control coordinates times the Bernstein
                        // basis value for the current index, the degree and t.
                        double basis = CurveGeometry.Bernstein(index, degree, t);
                        x += point.X * basis;
                        y += point.Y * basis;
                        z += point.Z * basis;
                        index++;
                    }

                    result.Add(new ZenviNor.Primitives.Point3D(x, y, z, 1d));
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Creates a SplineCurve over the same container, cast with as, so a container that is not
    /// BrushParameters arrives as null. The new instance is passed to FillClone before being
    /// returned.
    /// </summary>
    internal override ZenviNor.FileFormats.Dwf.Whip.Objects.Drawable.DwfWhipDrawable Clone2() {
        SplineCurve clone = new SplineCurve(GetContainer() as BrushParameters);
        FillClone(clone);
        return clone;
    }
}
internal sealed class BinaryRecord2 : RecordBase6 {

    private FlaggedRecord page;

    public uint Id;

    public uint Size;

    public ushort Major;

    public ushort Minor;

    public uint Count;

    public ColorTable2[] Records;

    public FlaggedRecord GetPage() {
        return page;
    }

    private void SetPage(FlaggedRecord value) {
        page = value;
    }

    /// <summary>
    /// Reads the page record, then 16 bytes of header fields (Id, Size, Major, Minor, Count) in
    /// that order, then the record list. The field order must match the stream exactly.
    /// </summary>
    public BinaryRecord2 Read(System.IO.BinaryReader reader) {
        FlaggedRecord record;
        record = default(FlaggedRecord);
        SetPage(record.ReadFrom(reader));
        Id = reader.ReadUInt32();
        Size = reader.ReadUInt32();
        Major = reader.ReadUInt16();
        Minor = reader.ReadUInt16();
        Count = reader.ReadUInt32();
        Records = RecordReader7.ReadRecords(reader, GetPage(), false);
        return this;
    }
}
/// <summary>
/// Each Read allocates a new 4×3 array and fills it from 12 consecutive doubles, 96 bytes in all.
/// </summary>
internal struct Matrix4x3 {

    public double[,] Values;

    public Matrix4x3 Read(System.IO.BinaryReader reader) {
        Values = new double[4, 3];
        // Row-major order: all three columns of row 0 are read before row 1.
        for (int row = 0; row < 4; row++) {
            for (int column = 0; column < 3; column++) {
                Values[row, column] = reader.ReadDouble();
            }
        }

        return this;
    }
}
/// <summary>
/// Each call returns a new instance, so callers never share the returned IFC type object.
/// </summary>
internal sealed class CharacterStyleSelectFactory : IIfcTypeProvider {

    public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType() {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcCharacterStyleSelect2X3();
    }
}
/// <summary>
/// Returns a new IFC2X3 draughting callout relationship entity on each call.
/// </summary>
internal sealed class DraughtingCalloutRelationshipFactory : IEntityProvider2 {

    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcDraughtingCalloutRelationship2X3();
    }
}
/// <summary>
/// Returns a new IFC4X3 luminous intensity distribution measure on each call.
/// </summary>
internal sealed class LuminousIntensityMeasureFactory : IIfcTypeProvider {

    public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType() {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLuminousIntensityDistributionMeasure4X3();
    }
}
/// <summary>
/// Returns a new IFC4X3 thermal expansion coefficient measure on each call.
/// </summary>
internal sealed class ThermalExpansionMeasureFactory : IIfcTypeProvider {

    public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType() {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcThermalExpansionCoefficientMeasure4X3();
    }
}
internal sealed class ComponentValueWriter : EntityReaderBase {

    /// <summary>
    /// Casts the record to ContextHolder11 and registers its context handle with the device
    /// context; any other record type fails the cast.
    /// </summary>
    internal override void ReadFrom(ShapeRecord5 record, RenderBridge bridge, DeviceContext2 context) {
        ContextHolder11 holder = (ContextHolder11)record;
        context.RegisterHandle(holder.GetContext());
    }
}
internal sealed class ExtendedEntityWriter : BinaryPayloadWriter {

    /// <summary>
    /// Writes the shared header first, then the payload's X and Y. It returns true in every case,
    /// and a key of the wrong type surfaces as a cast exception instead.
    /// </summary>
    internal override bool WriteBody(FileCacheKey key, System.IO.BinaryWriter writer) {
        BinaryPayloadWriter.WriteHeader(key, writer);
        LineToRecord record = (LineToRecord)key;
        writer.Write(record.GetPayload().GetX());
        writer.Write(record.GetPayload().GetY());
        return true;
    }
}
internal sealed class BinaryObjectWriter2 : ValueSerializer3 {

    /// <summary>
    /// Writes the key, then the start and sweep angles, then the brush in one of two encodings
    /// chosen by the extra flag. The flag itself is not written by this method.
    /// </summary>
    internal override void Write2(PacketHeader3 header, System.IO.Stream stream) {
        FillPieRecord record = (FillPieRecord)header;
        System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
        writer.Write(record.GetKey());
        // Casting to float narrows each angle to 4 bytes, so values needing double precision are
        // rounded.
        writer.Write((float)record.GetStartAngle());
        writer.Write((float)record.GetSweepAngle());
        if (record.GetExtraFlag()) {
            new UqsSerializer().WriteTo(record.GetBrush(), writer);
        } else {
            new Vector4Serializer().WriteTo(record.GetBrush(), writer);
        }
    }
}
