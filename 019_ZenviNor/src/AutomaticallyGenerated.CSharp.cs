/// <summary>
/// Holds several state holders, two serializers, a polygon base class, a segment builder, a WHIP
/// index token, IFC entity factories and a text-entry list. Many of the classes are only private
/// fields behind get/set pairs. The two serializers wrap the incoming object in a richer type, read
/// or write its payload (one rectangle, or a counted point array whose codec is picked by the
/// path's flags), and hand the wrapper back through the ref parameter. PolygonBase orders up to ten
/// 3D points by trying every permutation and keeping the one with the shortest closed path, then
/// reorders a parallel 2D list to match. SplitItemList keeps text entries split at line-break
/// characters, and its Clear method writes them back into its owner's PsdRasterImage backend and
/// locks the owner.
/// </summary>
internal sealed class BufferState2
{
    private int rows;

    private int columns;

    private int depth;

    private int stride;

    private global::System.Collections.Generic.IList<byte> payload;

    private uint offset;

    private uint length;

    private uint capacity;

    private uint checksum;

    private uint version;

    private uint marker;

    private uint flags;

    private uint mask;

    private global::HashState[] blocks;

    public int GetRows()
    {
        return this.rows;
    }

    public void SetRows(int a)
    {
        this.rows = a;
    }

    public int GetColumns()
    {
        return this.columns;
    }

    public void SetColumns(int a)
    {
        this.columns = a;
    }

    public int GetDepth()
    {
        return this.depth;
    }

    public void SetDepth(int a)
    {
        this.depth = a;
    }

    public int GetStride()
    {
        return this.stride;
    }

    public void SetStride(int a)
    {
        this.stride = a;
    }

    public global::System.Collections.Generic.IList<byte> GetPayload()
    {
        return this.payload;
    }

    public void SetPayload(global::System.Collections.Generic.IList<byte> a)
    {
        this.payload = a;
    }

    public uint GetOffset()
    {
        return this.offset;
    }

    public void SetOffset(uint a)
    {
        this.offset = a;
    }

    public uint GetLength()
    {
        return this.length;
    }

    public void SetLength(uint a)
    {
        this.length = a;
    }

    public uint GetCapacity()
    {
        return this.capacity;
    }

    public void SetCapacity(uint a)
    {
        this.capacity = a;
    }

    public uint GetChecksum()
    {
        return this.checksum;
    }

    public void SetChecksum(uint a)
    {
        this.checksum = a;
    }

    public uint GetVersion()
    {
        return this.version;
    }

    public void SetVersion(uint a)
    {
        this.version = a;
    }

    public uint GetMarker()
    {
        return this.marker;
    }

    public void SetMarker(uint a)
    {
        this.marker = a;
    }

    public uint GetFlags()
    {
        return this.flags;
    }

    public void SetFlags(uint a)
    {
        this.flags = a;
    }

    public uint GetMask()
    {
        return this.mask;
    }

    public void SetMask(uint a)
    {
        this.mask = a;
    }

    public global::HashState[] GetBlocks()
    {
        return this.blocks;
    }

    public void SetBlocks(global::HashState[] a)
    {
        this.blocks = a;
    }
}

internal sealed class PakSerializer : global::RecordSerializer4
{
    /// <summary>
    /// Replaces the caller's object with a BoundsHolder6 built from it, whose bounds come from one
    /// rectangle read from the stream; Write emits the same single rectangle, so the two stay
    /// symmetric. Always returns true.
    /// </summary>
    public override bool Read(ref global::ImageWrapper2 a, global::System.IO.BinaryReader b, global::DecoderTables3 c)
    {
        global::BoundsHolder6 g = new global::BoundsHolder6(a);
        g.SetBounds(global::RectangleIO.ReadRect(b));
        a = g;
        return true;
    }

    public override void Write(global::ImageWrapper2 a, global::System.IO.BinaryWriter b, global::ResourceHolder7 c)
    {
        // Expects a BoundsHolder6, the type Read produces; the third parameter is not used.
        global::BoundsHolder6 g = a as global::BoundsHolder6;
        global::RectangleIO.WriteRect(b, g.GetBounds());
    }
}

internal sealed class CounterState4 : global::ByteBufferBase
{
    private int left;

    private int right;

    public int GetLeft()
    {
        return this.left;
    }

    public void SetLeft(int a)
    {
        this.left = a;
    }

    public int GetRight()
    {
        return this.right;
    }

    public void SetRight(int a)
    {
        this.right = a;
    }
}

internal abstract class PolygonBase : global::ValueNode
{
    private global::ZenviNor.Primitives.Point3D position;

    public global::ZenviNor.Primitives.Point3D GetPosition()
    {
        return this.position;
    }

    public void SetPosition(global::ZenviNor.Primitives.Point3D a)
    {
        this.position = a;
    }

    /// <summary>
    /// Shared tolerance: Permute only accepts a new ordering when it is shorter by more than this,
    /// and SegmentsOverlap uses the same 0.0001f value widened to double to treat slopes as
    /// parallel.
    /// </summary>
    public float Tolerance()
    {
        return 0.0001f;
    }

    /// <summary>
    /// Treats each pair of points as a line segment and tests whether the two lines cross at an x
    /// inside both segments' x ranges. Example: a(0,0), b(2,2), c(0,2), g(2,0) give slopes 1 and
    /// -1, intercept 0 and crossing x 1. The shared range is 0..2, so the result is true.
    /// </summary>
    protected static bool SegmentsOverlap(global::Offset2D a, global::Offset2D b, global::Offset2D c, global::Offset2D g)
    {
        double i = (a.GetY() - b.GetY()) / (a.GetX() - b.GetX());
        double j = (c.GetY() - g.GetY()) / (c.GetX() - g.GetX());
        // Near-equal slopes are treated as parallel and reported as not overlapping, even when the
        // segments are collinear.
        if (global::System.Math.Abs(i - j) < 0.00009999999747378752)
        {
            return false;
        }

        // k is the y-intercept of line ab; m solves i*x + k = j*x + (c.Y - j*c.X) for the crossing
        // x.
        double k = a.GetY() - i * a.GetX();
        double m = (c.GetY() - j * c.GetX() - k) / (i - j);
        // n and p bound the x interval that both segments cover; when the segments' x ranges are
        // disjoint, n exceeds p and the test fails.
        double n = global::System.Math.Max(global::System.Math.Min(a.GetX(), b.GetX()), global::System.Math.Min(c.GetX(), g.GetX()));
        double p = global::System.Math.Min(global::System.Math.Max(a.GetX(), b.GetX()), global::System.Math.Max(c.GetX(), g.GetX()));
        return m >= n && m <= p;
    }

    /// <summary>
    /// Both axis distances must be under 5 units; this is a box test, not a Euclidean distance.
    /// </summary>
    protected static bool IsNearby(global::Vector3D2 a, global::Vector3D2 b)
    {
        float c = 5f;
        return global::System.Math.Abs(a.GetX() - b.GetX()) < c && global::System.Math.Abs(a.GetY() - b.GetY()) < c;
    }

    /// <summary>
    /// Appends each non-empty formatted value to a through a resource format string. Only the first
    /// TraversalOrder value goes through DescribeDirection; later ones fall to FormatValue, which
    /// maps Forward to a different resource string.
    /// </summary>
    protected override string AppendFormattedValues(string a, global::System.Collections.Generic.List<object> b)
    {
        bool c = false;
        foreach (object k in b)
        {
            object i = k;
            string j;
            if (i is global::TraversalOrder && !c)
            {
                j = DescribeDirection((global::TraversalOrder)i);
                c = true;
            }
            else
            {
                j = FormatValue(i);
            }

            if (!string.IsNullOrEmpty(j))
            {
                a += string.Format(global::ResourceStrings2.GetString(-923309554), (object)j);
            }
        }

        return a;
    }

    /// <summary>
    /// Any value other than Forward, including undefined enum values, maps to the same fallback
    /// string.
    /// </summary>
    protected static string DescribeDirection(global::TraversalOrder a)
    {
        global::TraversalOrder b = a;
        if (b == global::TraversalOrder.Forward)
        {
            return global::ResourceStrings2.GetString(-923331029);
        }

        return global::ResourceStrings2.GetString(-923309525);
    }

    /// <summary>
    /// Values that are not TraversalOrder go to the base formatter; direction values get their own
    /// resource strings.
    /// </summary>
    protected override string FormatValue(object a)
    {
        object b = a;
        if (!(b is global::TraversalOrder))
        {
            string m = base.FormatValue(a);
            return m;
        }

        object g = a;
        if ((global::TraversalOrder)g == global::TraversalOrder.Forward)
        {
            return global::ResourceStrings2.GetString(-923331013);
        }

        return global::ResourceStrings2.GetString(-923309525);
    }

    /// <summary>
    /// Requires base equality first, then equal positions; any object that is not a PolygonBase
    /// compares unequal.
    /// </summary>
    public override bool Equals(object a)
    {
        if (!base.Equals(a))
        {
            return false;
        }

        PolygonBase b = a as PolygonBase;
        if (b != null)
        {
            return position == b.position;
        }

        return false;
    }

    /// <summary>
    /// Position is left out of the hash, so instances that differ only in position share a hash
    /// code.
    /// </summary>
    public override int GetHashCode()
    {
        return base.GetHashCode();
    }

    /// <summary>
    /// Fills the result by index, with result[j] taken from b[g[j]], so b must list one entry per
    /// point of a in the same order; g receives the chosen ordering.
    /// </summary>
    protected global::Vector3D2[] ReorderByOrder(global::System.Collections.Generic.List<global::ZenviNor.Primitives.Point3D> a, global::System.Collections.Generic.List<global::Vector3D2> b, bool c, out int[] g)
    {
        g = ComputeShortestOrder(a, c);
        global::Vector3D2[] i = new global::Vector3D2[a.Count];
        for (int j = 0; j < b.Count; j++)
        {
            i[j] = b[g[j]];
        }

        return i;
    }

    /// <summary>
    /// Starts from the identity ordering and only searches when there are at most ten points, since
    /// the search visits every permutation (10! is 3,628,800).
    /// </summary>
    private int[] ComputeShortestOrder(global::System.Collections.Generic.List<global::ZenviNor.Primitives.Point3D> a, bool b)
    {
        int[] c = new int[a.Count];
        int[] g = new int[a.Count];
        int i;
        for (i = 0; i < a.Count; i++)
        {
            c[i] = i;
            g[i] = i;
        }

        // Starts at the largest single-precision value, so any finite first path length replaces
        // it.
        double j = 34028234663852886000000000000000000000d;
        if (a.Count <= 10)
        {
            // With b false, three-point lists are skipped, since every ordering of three points
            // closes to the same perimeter. Six-point lists are searched only when two
            // non-adjacent edges are coplanar, and other counts up to ten are searched.
            if (b || (a.Count != 3 && a.Count != 6 || a.Count == 6 && this.HasCoplanarEdgePair(a)))
            {
                Permute(0, ref c, ref g, ref j, a);
            }
        }

        return g;
    }

    /// <summary>
    /// For each edge, compares it with every edge that shares no endpoint with it and returns true
    /// on the first pair whose lines lie in one plane.
    /// </summary>
    private bool HasCoplanarEdgePair(global::System.Collections.Generic.List<global::ZenviNor.Primitives.Point3D> a)
    {
        for (int b = 0; b < a.Count; b++)
        {
            int c;
            global::ZenviNor.Primitives.Point3D g, i, j;
            global::ZenviNor.Primitives.Point3D k = a[b];
            global::ZenviNor.Primitives.Point3D m;
            global::ZenviNor.Primitives.Point3D n = a[b == a.Count - 1 ? 0 : b + 1];
            for (c = 0; c < a.Count; c++)
            {
                // Skips the edge itself, its neighbours, and the wrap-around neighbour between the
                // last and first edges.
                if (global::System.Math.Abs(c - b) <= 1 || global::System.Math.Abs(c - b) == a.Count - 1)
                {
                    continue;
                }

                m = a[c];
                global::ZenviNor.Primitives.Point3D v = a[c == a.Count - 1 ? 0 : c + 1];
                // g and i are the two edge directions and j joins their start points; the
                // expression below is the determinant of these three vectors. It is exactly zero
                // when they lie in one plane, so the edges meet or are parallel, and
                // floating-point noise makes it false.
                g = n - k;
                i = v - m;
                j = m - k;
                if (g.X * i.Y * j.Z - g.X * j.Y * i.Z - i.X * g.Y * j.Z + i.X * j.Y * g.Z + j.X * g.Y * i.Z - j.X * i.Y * g.Z == 0)
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Builds every permutation of b in place by swapping each candidate into position a and
    /// recursing. Once all positions are fixed it scores the ordering, and copies it into c when it
    /// beats the best length g by more than Tolerance().
    /// </summary>
    private void Permute(int a, ref int[] b, ref int[] c, ref double g, global::System.Collections.Generic.List<global::ZenviNor.Primitives.Point3D> i)
    {
        int j = i.Count;
        if (a == j)
        {
            double k = PathLength(i, b);
            // Strict improvement is required, so among orderings of equal length, such as
            // rotations of one cycle, the first one found is kept.
            if (k - g < -Tolerance())
            {
                g = k;
                global::System.Array.Copy((global::System.Array)b, (global::System.Array)c, b.Length);
            }
        }
        else
        {
            for (int m = a; m < j; m++)
            {
                Swap(ref b, a, m);
                Permute(a + 1, ref b, ref c, ref g, i);
                // Swapping back restores b, so the next loop iteration starts from the same
                // prefix.
                Swap(ref b, a, m);
            }
        }
    }

    private void Swap(ref int[] a, int b, int c)
    {
        int g = a[b];
        a[b] = a[c];
        a[c] = g;
    }

    /// <summary>
    /// Sums the Euclidean distances between consecutive points in order b, including the closing
    /// edge from the last point back to the first. Example: a unit square in order 0,1,2,3 gives 4,
    /// while order 0,2,1,3 gives 2 + 2√2, about 4.83. An empty order gives 0.
    /// </summary>
    private double PathLength(global::System.Collections.Generic.List<global::ZenviNor.Primitives.Point3D> a, int[] b)
    {
        double c = 0d;
        {
            int g = 0;
            while (g < b.Length)
            {
                int i = g == b.Length - 1 ? 0 : g + 1;
                double j = a[b[g]].X - a[b[i]].X;
                double k = a[b[g]].Y - a[b[i]].Y;
                double m = a[b[g]].Z - a[b[i]].Z;
                c += global::System.Math.Sqrt(j * j + k * k + m * m);
                g++;
            }
        }

        return c;
    }
}

internal sealed class SegmentBuilder
{
    private global::ArgbColor3 color;

    private float width;

    public SegmentBuilder(global::ArgbColor3 a, float b)
    {
        color = a;
        width = b;
    }

    /// <summary>
    /// Produces exactly one node: a shape group made from the two points, given a pen in the
    /// builder's color and width and wrapped in a VisitableNode3.
    /// </summary>
    public global::NodeBase5[] BuildSegments(global::Offset2D a, global::Offset2D b)
    {
        global::ShapeGroup c = default(global::ShapeGroup);
        global::VisitableNode3 g = default(global::VisitableNode3);
        global::System.Collections.Generic.List<global::NodeBase5> i = new global::System.Collections.Generic.List<global::NodeBase5>();
        global::ShapeGroup j = global::ShapeGroup.FromShapeUnion((global::Vector3D2)a, (global::Vector3D2)b);
        c = j;
        c.SetPen(new global::PenSettings(color));
        // The width is applied to the pen after the pen is attached to the group.
        c.GetPen().SetWidth(width);
        global::VisitableNode3 k = new global::VisitableNode3();
        g = k;
        g.SetContent(c);
        i.Add((global::NodeBase5)g);
        global::NodeBase5[] m = i.ToArray();
        return m;
    }
}

internal sealed class DelimiterToken : global::NamedValueBase
{
    internal override byte GetKind()
    {
        // The kind byte is the code of the '<' character, 60.
        return global::System.Convert.ToByte('<');
    }
}

internal sealed class WhipIndexObject : global::ZenviNor.FileFormats.Dwf.Whip.Objects.DwfWhipObject
{
    private int index;

    /// <summary>
    /// The index is fixed at construction; its setter is private.
    /// </summary>
    internal WhipIndexObject(int a)
    {
        SetIndex(a);
    }

    internal int GetIndex()
    {
        return this.index;
    }

    private void SetIndex(int a)
    {
        this.index = a;
    }

    /// <summary>
    /// Only checks that the reader is at an ExtendedBinary token, throwing otherwise, then marks
    /// the object materialized without reading further data.
    /// </summary>
    internal override void Materialize(global::WhipReader a, global::IWhipDataReader b)
    {
        if (a.GetTokenKind() != global::ObjectKind.ExtendedBinary)
        {
            throw new global::System.Exception(global::ResourceStrings2.GetString(-923368367));
        }

        IsMaterialized = true;
    }

    /// <summary>
    /// Writes nothing but the stored index, passed to the writer's SetCount.
    /// </summary>
    internal override void WriteContent(global::IWhipDataReader a, global::Matrix43 b)
    {
        a.SetCount(GetIndex());
    }
}

internal sealed class AirTerminalFactory : global::IEntityProvider2
{
    /// <summary>
    /// Each factory here returns a new instance on every call, so callers never share entity
    /// objects.
    /// </summary>
    public global::ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new global::ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcAirTerminalType4();
    }
}

internal sealed class TableFactory2 : global::IEntityProvider2
{
    public global::ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new global::ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcTable4();
    }
}

internal sealed class ParameterValueFactory : global::IIfcTypeProvider
{
    public global::ZenviNor.FileFormats.Ifc.IIfcType GetIfcType()
    {
        return new global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcParameterValue4();
    }
}

internal sealed class ProfileDefFactory : global::IEntityProvider2
{
    public global::ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new global::ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcProfileDef4();
    }
}

internal sealed class PersonFactory3 : global::IEntityProvider2
{
    public global::ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new global::ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcPerson4X3();
    }
}

internal sealed class ControllerFactory : global::IEntityProvider2
{
    public global::ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new global::ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcController4X3();
    }
}

internal sealed class BuildingSystemFactory : global::IEntityProvider2
{
    public global::ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new global::ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcBuildingSystem4X3();
    }
}

internal sealed class StructuralLoadFactory : global::IEntityProvider2
{
    public global::ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new global::ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcStructuralLoadSingleForce4X3();
    }
}

internal sealed class PileTypeFactory : global::IEntityProvider2
{
    public global::ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new global::ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcPileType4X3();
    }
}

internal sealed class AnchorState : global::ImageWrapper2
{
    private global::ZenviNor.Point anchor;

    public global::ZenviNor.Point GetAnchor()
    {
        return this.anchor;
    }

    public void SetAnchor(global::ZenviNor.Point a)
    {
        this.anchor = a;
    }
}

[global::StringValue]
internal sealed class PaletteFactory7 : global::ColorModeImage
{
    /// <summary>
    /// Ignores the palette argument and returns a new grayscale converter on every call.
    /// </summary>
    protected override global::IPixelWriter CreatePalette(global::ZenviNor.IColorPalette a)
    {
        return new global::GrayscaleRowConverter2();
    }
}

internal sealed class RecordState4 : global::IValueCopier
{
    private uint alpha;

    private uint beta;

    private uint gamma;

    private uint delta;

    private uint epsilon;

    private uint zeta;

    private uint eta;

    private uint theta;

    private uint iota;

    private uint kappa;

    private uint lambda;

    private global::PixelBuffer8<int> indices;

    private ushort code;

    public uint GetAlpha()
    {
        return this.alpha;
    }

    public void SetAlpha(uint a)
    {
        this.alpha = a;
    }

    public uint GetBeta()
    {
        return this.beta;
    }

    public void SetBeta(uint a)
    {
        this.beta = a;
    }

    public uint GetGamma()
    {
        return this.gamma;
    }

    public void SetGamma(uint a)
    {
        this.gamma = a;
    }

    public uint GetDelta()
    {
        return this.delta;
    }

    public void SetDelta(uint a)
    {
        this.delta = a;
    }

    public uint GetEpsilon()
    {
        return this.epsilon;
    }

    public void SetEpsilon(uint a)
    {
        this.epsilon = a;
    }

    /// <summary>
    /// Returns the zeta field, which pairs with SetZeta; the lambda field is read through
    /// GetExtent.
    /// </summary>
    public uint GetLambda()
    {
        return this.zeta;
    }

    public void SetZeta(uint a)
    {
        this.zeta = a;
    }

    public uint GetEta()
    {
        return this.eta;
    }

    public void SetEta(uint a)
    {
        this.eta = a;
    }

    public uint GetTheta()
    {
        return this.theta;
    }

    public void SetTheta(uint a)
    {
        this.theta = a;
    }

    public uint GetIota()
    {
        return this.iota;
    }

    public void SetIota(uint a)
    {
        this.iota = a;
    }

    public uint GetKappa()
    {
        return this.kappa;
    }

    public void SetKappa(uint a)
    {
        this.kappa = a;
    }

    /// <summary>
    /// Returns the lambda field set by SetLambda.
    /// </summary>
    public uint GetExtent()
    {
        return this.lambda;
    }

    public void SetLambda(uint a)
    {
        this.lambda = a;
    }

    public global::PixelBuffer8<int> GetIndices()
    {
        return this.indices;
    }

    public void SetIndices(global::PixelBuffer8<int> a)
    {
        this.indices = a;
    }

    public ushort GetCode()
    {
        return this.code;
    }

    public void SetCode(ushort a)
    {
        this.code = a;
    }

    /// <summary>
    /// MemberwiseClone makes a shallow copy: the uint fields are copied, but the copy shares the
    /// indices buffer with the original.
    /// </summary>
    public object CopyValue()
    {
        object c = MemberwiseClone();
        return c;
    }
}

[global::StringValue]
internal sealed partial class SplitItemList : global::ILayerCollection
{
    /// <summary>
    /// Stores text entries already split at line breaks; Add and Insert split incoming entries
    /// before storing them.
    /// </summary>
    private readonly global::System.Collections.Generic.List<global::INamedValue4> items;

    /// <summary>
    /// With an owner, the list is seeded from the owner's snapshot; with null it starts empty and
    /// Clear will throw.
    /// </summary>
    public SplitItemList(global::DrawableObject a)
    {
        if (a != null)
        {
            owner = a;
            this.items = new global::System.Collections.Generic.List<global::INamedValue4>((global::System.Collections.Generic.IEnumerable<global::INamedValue4>)global::LayerFactory2.CreateItems(owner.GetSnapshot()));
            return;
        }

        this.items = new global::System.Collections.Generic.List<global::INamedValue4>();
    }

    /// <summary>
    /// Returns a new empty entry on each call; it is not taken from the stored items.
    /// </summary>
    public global::INamedValue4 GetActive()
    {
        return new global::TextEntity2();
    }

    /// <summary>
    /// Creates one entry per string, using a default style and default settings when those
    /// arguments are null; the results are returned but not added to this list.
    /// </summary>
    public global::INamedValue4[] Select(string[] a, global::IDrawingStyle b, global::ISettings c)
    {
        if (b == null)
        {
            b = new global::TextStyle();
        }

        if (c == null)
        {
            c = new global::PsdSaveOptions();
        }

        global::System.Collections.Generic.List<global::INamedValue4> g = new global::System.Collections.Generic.List<global::INamedValue4>();
        foreach (string m in a)
        {
            global::INamedValue4 k = new global::TextEntity2(m, b, c);
            g.Add(k);
        }

        return g.ToArray();
    }

    /// <summary>
    /// Commits the entries to the owner rather than emptying the list. After the license check it
    /// appends the trailing break, applies the items to the snapshot and updates the document. It
    /// then renames the owner from the joined names, inserts the layer and locks the owner.
    /// </summary>
    public void Clear()
    {
        if (owner == null)
        {
            throw new global::ZenviNor.CadExceptions.ImageFormats.PsdImageException(global::ResourceStrings2.GetString(-923782409));
        }

        global::ByteFlags a = global::HierarchyHelper.GetRootOwner((global::CadRasterImage2)owner);
        // Passes when the root owner flag is Unrestricted, or when it is None and the license
        // state is Enabled; every other combination throws.
        if (a != global::ByteFlags.None || global::XmlNameMapper.GetLicenseState() != global::CompressionType4.Enabled)
        {
            if (a != global::ByteFlags.Unrestricted)
            {
                throw new global::System.ComponentModel.LicenseException(typeof(global::PsdRasterImage), (object)this, global::ResourceStrings2.GetString(-923782456));
            }
        }

        // Must run before the items are copied, so that both the applied items and the display
        // name include the trailing break.
        EnsureTrailingBreak();
        global::INamedValue4[] b = items.ToArray();
        global::LayerFactory2.ApplyItems(owner.GetSnapshot(), b);
        ((global::PsdRasterImage)(object)owner.GetBackend()).UpdateDocument(owner.GetSnapshot());
        owner.SetDisplayName(global::LayerFactory2.JoinNames(b));
        ((global::PsdRasterImage)(object)owner.GetBackend()).InsertLayer(false);
        owner.SetLocked(true);
    }

    /// <summary>
    /// Ensures there is at least one entry and that the last entry's name ends with the break
    /// string, without adding it twice when it is already there.
    /// </summary>
    private void EnsureTrailingBreak()
    {
        if (items.Count == 0)
        {
            items.Add((global::INamedValue4)new global::TextEntity2());
        }

        global::INamedValue4 a = items[items.Count - 1];
        if (!a.GetName().EndsWith(global::ResourceStrings2.GetString(-923330462)))
        {
            a.SetName(a.GetName() + global::ResourceStrings2.GetString(-923330462));
        }
    }

    /// <summary>
    /// Returns a copy, so changes to the array do not affect the stored items.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public global::INamedValue4[] GetAll()
    {
        SplitItemList a = this;
        global::INamedValue4[] c = a.items.ToArray();
        return c;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public string GetName()
    {
        SplitItemList a = this;
        string c = global::LayerFactory2.JoinNames(a.items.ToArray());
        return c;
    }

    public void Add(global::INamedValue4 a)
    {
        foreach (global::INamedValue4 g in SplitByLineBreaks(a))
        {
            global::INamedValue4 c = g;
            items.Add(c);
        }
    }

    /// <summary>
    /// Cuts the name after each character that consists only of line-break characters, keeping the
    /// break at the end of its piece. Example: "ab" + break + "cd" yields the pieces "ab"+break and
    /// "cd". A name ending in a break yields no empty trailing piece.
    /// </summary>
    private global::System.Collections.Generic.List<global::INamedValue4> SplitByLineBreaks(global::INamedValue4 a)
    {
        global::System.Collections.Generic.List<global::INamedValue4> g = new global::System.Collections.Generic.List<global::INamedValue4>();
        string b = string.Empty;
        int c = 0;
        string i = default(string);
        global::TextEntity2 j = default(global::TextEntity2);
        while (c < a.GetName().Length)
        {
            i = a.GetName()[c].ToString();
            b += i;
            if (i.Trim(global::TextLayoutMetrics.GetLineBreakChars()) == string.Empty)
            {
                j = new global::TextEntity2(a, b);
                g.Add((global::INamedValue4)j);
                b = string.Empty;
            }

            c++;
        }

        // An empty name still yields one empty piece, so every call adds at least one entry.
        if (!string.IsNullOrEmpty(b) || string.IsNullOrEmpty(a.GetName()))
        {
            global::TextEntity2 k = new global::TextEntity2(a, b);
            g.Add((global::INamedValue4)k);
        }

        return g;
    }

    /// <summary>
    /// Inserts the pieces at consecutive positions from b, keeping their order; b must lie between
    /// 0 and the current count or List.Insert throws.
    /// </summary>
    public void Insert(global::INamedValue4 a, int b)
    {
        global::System.Collections.Generic.List<global::INamedValue4> parts = SplitByLineBreaks(a);
        for (int c = parts.Count, g = 0; g < c; g++)
        {
            items.Insert(b + g, parts[g]);
        }
    }

    /// <summary>
    /// Removes one stored piece, which may be only part of an entry originally passed to Add.
    /// </summary>
    public void RemoveAt(int a)
    {
        SplitItemList b = this;
        b.items.RemoveAt(a);
    }
}

internal sealed class DataSerializer3 : global::HeaderCodec
{
    /// <summary>
    /// Replaces the caller's object with a PointPath wrapping it, then reads an Int32 point count
    /// and reads the points with the codec picked by the path's flags.
    /// </summary>
    public override bool Read(ref global::CadEntityFlags a, global::System.IO.BinaryReader b, global::DecoderTables3 c)
    {
        global::PointPath g = new global::PointPath(a);
        int i = b.ReadInt32();
        // Filled takes precedence over closed; Write uses the same precedence, so a path is read
        // back with the codec that wrote it.
        if (g.IsFilled())
        {
            g.SetPoints(global::PointCodec.ReadPoints(i, b));
        }
        else if (g.IsClosed())
        {
            g.SetPoints(global::PointFStreams.ReadPoints(i, b));
        }
        else
        {
            g.SetPoints(global::PointFIO.ReadPointFArray(i, b));
        }

        a = g;
        return true;
    }

    /// <summary>
    /// Writes the point count first, then writes the points with the codec matching Read's choice;
    /// expects a PointPath.
    /// </summary>
    public override void Write(global::CadEntityFlags a, global::System.IO.BinaryWriter b, global::ResourceHolder7 c)
    {
        global::PointPath g = a as global::PointPath;
        b.Write(g.GetPoints().Length);
        if (g.IsFilled())
        {
            global::PointCodec.WritePoints(g.GetPoints(), b);
            return;
        }

        if (g.IsClosed())
        {
            global::PointFStreams.WritePoints(g.GetPoints(), b);
            return;
        }

        global::PointFIO.WritePointFArray(g.GetPoints(), b);
    }
}
