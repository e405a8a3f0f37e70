/*
 * Data record holding a header flags value, a geometry kind, a target brush, a pen link, a stored
 * count with a children array, and optional extra fill and trailer objects, each exposed through
 * plain getters and setters. Equality, hashing and text formatting cover all eight fields.
 * ComputeByteSize derives the serialized length from the stored count plus the optional parts. The
 * setters validate nothing, and count is kept separately from the children array.
 */
using System.Text;

internal sealed class CompositeRecord : BrushBase
{

    public CompositeRecord()
        : base()
    {
    }


    public BrushDataFlags GetHeader()
    {
        return header;
    }

    public void SetHeader(BrushDataFlags value)
    {
        header = value;
    }

    public GeometryInfo GetKind()
    {
        return kind;
    }

    public void SetKind(GeometryInfo value)
    {
        kind = value;
    }

    public BrushBase2 GetTarget()
    {
        return target;
    }

    public void SetTarget(BrushBase2 value)
    {
        target = value;
    }

    public PenRecord GetLink()
    {
        return link;
    }

    public void SetLink(PenRecord value)
    {
        link = value;
    }

    public uint GetCount()
    {
        return count;
    }

    public void SetCount(uint value)
    {
        count = value;
    }

    public BrushBase2[] GetChildren()
    {
        return children;
    }

    public void SetChildren(BrushBase2[] value)
    {
        children = value;
    }

    public FillBase2 GetExtra()
    {
        return extra;
    }

    public void SetExtra(FillBase2 value)
    {
        extra = value;
    }

    public ObjectRecord2 GetTrailer()
    {
        return trailer;
    }

    public void SetTrailer(ObjectRecord2 value)
    {
        trailer = value;
    }

    /// <summary>
    /// Each child prints followed by the table separator, and a null children array prints nothing;
    /// all eight fields then fill a single format string.
    /// </summary>
    public override string ToString()
    {
        StringBuilder pts = new StringBuilder();
        foreach (var pt in GetChildren() ?? new BrushBase2[0])
        {
            pts.Append(pt.ToString() + StringTable.d(2013324188));
        }

        return string.Format(StringTable.d(2013514792), new object[] { header, kind, target, link, count, pts, extra, trailer });
    }

    /// <summary>
    /// Reference fields use static object.Equals, so two nulls count as equal; children are
    /// compared element by element through ArrayEquals.
    /// </summary>
    protected bool IsEqualTo(CompositeRecord other)
    {
        return header == other.header && kind == other.kind && Equals(target, other.target) && Equals(link, other.link) && count == other.count && DrawingHelpers.ArrayEquals(children, other.children) && Equals(extra, other.extra) && Equals(trailer, other.trailer);
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }

        if (ReferenceEquals(this, obj))
        {
            return true;
        }

        if (obj.GetType() != GetType())
        {
            return false;
        }

        return IsEqualTo((CompositeRecord)obj);
    }

    /// <summary>
    /// Combines every field in declaration order with the multiply-by-397-then-XOR pattern, inside
    /// unchecked so that overflow wraps instead of throwing; null references contribute 0.
    /// </summary>
    public override int GetHashCode()
    {
        unchecked
        {
            int hashCode = (int)header;
            hashCode = (hashCode * 397) ^ (int)kind;
            hashCode = (hashCode * 397) ^ (target != null ? target.GetHashCode() : 0);
            hashCode = (hashCode * 397) ^ (link != null ? link.GetHashCode() : 0);
            hashCode = (hashCode * 397) ^ (int)count;
            hashCode = (hashCode * 397) ^ ChildrenHashCode(children);
            hashCode = (hashCode * 397) ^ (extra != null ? extra.GetHashCode() : 0);
            hashCode = (hashCode * 397) ^ (trailer != null ? trailer.GetHashCode() : 0);
            return hashCode;
        }
    }

    /// <summary>
    /// Order-sensitive hash of the children in which a null array and null entries both contribute
    /// 0. An empty array and a null array therefore hash alike.
    /// </summary>
    private static int ChildrenHashCode(BrushBase2[] items)
    {
        int h = 0;
        if (items == null)
        {
            return h;
        }

        unchecked
        {
            foreach (var c in items)
            {
                h = (h * 397) ^ (c != null ? c.GetHashCode() : 0);
            }
        }

        return h;
    }

    /// <summary>
    /// Fixed 24 bytes plus 4 per counted child, using count rather than the array length, then the
    /// extra and trailer sizes when present. Example: count 3 with neither extra nor trailer gives
    /// 24 + 12 = 36.
    /// </summary>
    internal override int ComputeByteSize()
    {
        int r = 24 + (int)count * 4;

        if (extra != null)
        {
            r += extra.ComputeByteSize();
        }

        if (trailer != null)
        {
            r += trailer.ComputeByteSize();
        }

        return r;
    }

    private BrushDataFlags header;
    private GeometryInfo kind;
    private BrushBase2 target;
    private PenRecord link;
    /// <summary>
    /// Read by ComputeByteSize in place of the children array length.
    /// </summary>
    private uint count;
    private BrushBase2[] children;
    private FillBase2 extra;
    private ObjectRecord2 trailer;
}
