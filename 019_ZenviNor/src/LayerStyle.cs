/*
 * Plain value holder for a layer's style settings. Each of its eighteen fields has one getter and
 * one setter with no checks, and the class adds value equality, a matching hash and a formatted
 * description. IsSameAs, GetHashCode and ToString each list the fields by hand, so a new field
 * must be added to all three to keep equality, hashing and text in step.
 */
using System;

/// <summary>
/// Style settings of a layer.
/// </summary>
internal sealed class LayerStyle : ImageOptionsBase2
{
    /// <summary>
    /// Fields start at zero or null and keep whatever a setter passes; reference-typed values are
    /// stored as given, not copied.
    /// </summary>
    private GridBox owner;
    private int priority;
    private int weight;
    private int color;
    private int lineType;
    private BlendFunction brush;
    private int handle;
    private int depth;
    private AffineMatrix2 pen;
    private PackedColor5 font;
    private DibColorUsage transform;
    private uint mask;
    private uint offset;
    private uint length;
    private uint checksum;
    private int version;
    private int revision;
    private ImageBlock shadow;

    public GridBox GetOwner()
    {
        return this.owner;
    }

    public void SetOwner(GridBox value)
    {
        this.owner = value;
    }

    public int GetPriority()
    {
        return this.priority;
    }

    public void SetPriority(int value)
    {
        this.priority = value;
    }

    public int GetWeight()
    {
        return this.weight;
    }

    public void SetWeight(int value)
    {
        this.weight = value;
    }

    public int GetColor()
    {
        return this.color;
    }

    public void SetColor(int value)
    {
        this.color = value;
    }

    public int GetLineType()
    {
        return this.lineType;
    }

    public void SetLineType(int value)
    {
        this.lineType = value;
    }

    public BlendFunction GetBrush()
    {
        return this.brush;
    }

    public void SetBrush(BlendFunction value)
    {
        this.brush = value;
    }

    public int GetHandle()
    {
        return this.handle;
    }

    public void SetHandle(int value)
    {
        this.handle = value;
    }

    public int GetDepth()
    {
        return this.depth;
    }

    public void SetDepth(int value)
    {
        this.depth = value;
    }

    public AffineMatrix2 GetPen()
    {
        return this.pen;
    }

    public void SetPen(AffineMatrix2 value)
    {
        this.pen = value;
    }

    public PackedColor5 GetFont()
    {
        return this.font;
    }

    public void SetFont(PackedColor5 value)
    {
        this.font = value;
    }

    public DibColorUsage GetTransform()
    {
        return this.transform;
    }

    public void SetTransform(DibColorUsage value)
    {
        this.transform = value;
    }

    public uint GetMask()
    {
        return this.mask;
    }

    public void SetMask(uint value)
    {
        this.mask = value;
    }

    public uint GetOffset()
    {
        return this.offset;
    }

    public void SetOffset(uint value)
    {
        this.offset = value;
    }

    public uint GetLength()
    {
        return this.length;
    }

    public void SetLength(uint value)
    {
        this.length = value;
    }

    public uint GetChecksum()
    {
        return this.checksum;
    }

    public void SetChecksum(uint value)
    {
        this.checksum = value;
    }

    public int GetVersion()
    {
        return this.version;
    }

    public void SetVersion(int value)
    {
        this.version = value;
    }

    public int GetRevision()
    {
        return this.revision;
    }

    public void SetRevision(int value)
    {
        this.revision = value;
    }

    public ImageBlock GetShadow()
    {
        return this.shadow;
    }

    public void SetShadow(ImageBlock value)
    {
        this.shadow = value;
    }

    public override string ToString()
    {
        // The format comes from a resource, and its placeholders bind by position to the array
        // below. The base text comes first, then the fields, with revision and shadow ahead of
        // version, so reordering the array changes the output.
        string format = ResourceStrings2.GetString(-923734731);
        object[] args = new object[]
        {
            base.ToString(),
            GetOwner(),
            GetPriority(),
            GetWeight(),
            GetColor(),
            GetLineType(),
            GetBrush(),
            GetHandle(),
            GetDepth(),
            GetPen(),
            GetFont(),
            GetTransform(),
            GetMask(),
            GetOffset(),
            GetLength(),
            GetChecksum(),
            GetRevision(),
            GetShadow(),
            GetVersion()
        };
        // string.Format throws FormatException if the format names an index beyond the 19 supplied
        // arguments.
        return string.Format(format, args);
    }

    /// <summary>
    /// Value fields are compared with ==, and reference fields through object.Equals, so two nulls
    /// match and one null never matches a non-null value. The base comparison runs first and
    /// short-circuits the rest.
    /// </summary>
    protected bool IsSameAs(LayerStyle other)
    {
        return base.IsSameAs(other)
               && object.Equals(this.owner, other.owner)
               && this.priority == other.priority
               && this.weight == other.weight
               && this.color == other.color
               && this.lineType == other.lineType
               && object.Equals(this.brush, other.brush)
               && this.handle == other.handle
               && this.depth == other.depth
               && object.Equals(this.pen, other.pen)
               && object.Equals(this.font, other.font)
               && this.transform == other.transform
               && this.mask == other.mask
               && this.offset == other.offset
               && this.length == other.length
               && object.Equals(this.shadow, other.shadow)
               && this.revision == other.revision
               && this.version == other.version
               && this.checksum == other.checksum;
    }

    /// <summary>
    /// Requires the exact same runtime type, so an object of another type never equals a LayerStyle
    /// even when its values match.
    /// </summary>
    public override bool Equals(object obj)
    {
        if (obj == null)
            return false;
        if (this == obj)
            return true;
        if (obj.GetType() != GetType())
            return false;
        return IsSameAs((LayerStyle)obj);
    }

    /// <summary>
    /// Mixes the base hash with every field that IsSameAs compares, so equal objects hash alike;
    /// null references contribute 0.
    /// </summary>
    public override int GetHashCode()
    {
        // unchecked lets the repeated multiply by 397 wrap on overflow instead of throwing in a
        // checked build.
        unchecked
        {
            int hashCode = base.GetHashCode();
            hashCode = (hashCode * 397) ^ (this.owner != null ? this.owner.GetHashCode() : 0);
            hashCode = (hashCode * 397) ^ this.priority;
            hashCode = (hashCode * 397) ^ this.weight;
            hashCode = (hashCode * 397) ^ this.color;
            hashCode = (hashCode * 397) ^ this.lineType;
            hashCode = (hashCode * 397) ^ (this.brush != null ? this.brush.GetHashCode() : 0);
            hashCode = (hashCode * 397) ^ this.handle;
            hashCode = (hashCode * 397) ^ this.depth;
            hashCode = (hashCode * 397) ^ (this.pen != null ? this.pen.GetHashCode() : 0);
            hashCode = (hashCode * 397) ^ (this.font != null ? this.font.GetHashCode() : 0);
            // The enum and the uint fields are cast to int before mixing; uint values above
            // int.MaxValue wrap to negative numbers.
            hashCode = (hashCode * 397) ^ (int)this.transform;
            hashCode = (hashCode * 397) ^ (int)this.mask;
            hashCode = (hashCode * 397) ^ (int)this.offset;
            hashCode = (hashCode * 397) ^ (int)this.length;
            hashCode = (hashCode * 397) ^ (this.shadow != null ? this.shadow.GetHashCode() : 0);
            hashCode = (hashCode * 397) ^ this.revision;
            hashCode = (hashCode * 397) ^ this.version;
            hashCode = (hashCode * 397) ^ (int)this.checksum;
            return hashCode;
        }
    }
}
