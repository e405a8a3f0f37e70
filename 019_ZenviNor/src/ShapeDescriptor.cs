/// <summary>
/// Holds a shape's brush, width, height, coordinate array and segment array, and gives them value
/// equality. Equals requires the exact same runtime type and then calls Matches. Matches compares
/// the base state through IsSameAs, the brush with object.Equals, both sizes, and both arrays
/// element by element.
/// </summary>
internal sealed class ShapeDescriptor : StyleBase2
{
    private GridBox brush;

    private uint width;

    private uint height;

    private uint[] coordinates;

    private ShortPoint[] segments;

    internal GridBox GetBrush()
    {
        return brush;
    }

    internal void SetBrush(GridBox value)
    {
        brush = value;
    }

    internal uint GetWidth()
    {
        return width;
    }

    internal void SetWidth(uint value)
    {
        width = value;
    }

    internal uint GetHeight()
    {
        return height;
    }

    internal void SetHeight(uint value)
    {
        height = value;
    }

    internal uint[] GetCoordinates()
    {
        return coordinates;
    }

    internal void SetCoordinates(uint[] value)
    {
        coordinates = value;
    }

    internal ShortPoint[] GetSegments()
    {
        return segments;
    }

    internal void SetSegments(ShortPoint[] value)
    {
        segments = value;
    }

    protected bool Matches(ShapeDescriptor other)
    {
        if (!IsSameAs(other))
        {
            return false;
        }
        // object.Equals treats two null brushes as equal, and a null on only one side as
        // different.
        if (!object.Equals(brush, other.brush))
        {
            return false;
        }
        if (width == other.width && height == other.height && TextLayout2.ArraysEqual<uint>(coordinates, other.coordinates))
        {
            return TextLayout2.ArraysEqual<ShortPoint>(segments, other.segments);
        }
        return false;
    }

    public override bool Equals(object other)
    {
        if (other == null)
        {
            return false;
        }
        if (object.ReferenceEquals(this, other))
        {
            return true;
        }
        // A subclass instance never equals a ShapeDescriptor, because the runtime types must match
        // exactly.
        if (other.GetType() != GetType())
        {
            return false;
        }
        return Matches((ShapeDescriptor)other);
    }

    /// <summary>
    /// Arrays are hashed by their elements, as Equals compares them, so equal descriptors with
    /// distinct arrays hash alike.
    /// </summary>
    public override int GetHashCode()
    {
        // Each field is folded in by multiplying the running hash by 397 and XOR-ing; a null brush
        // contributes 0.
        int num = base.GetHashCode() * 397;
        int num2 = ((brush != null) ? brush.GetHashCode() : 0);
        return ((((num ^ num2) * 397 ^ (int)width) * 397 ^ (int)height) * 397 ^ ArrayHelper.GetArrayHashCode(coordinates)) * 397 ^ ArrayHelper.GetArrayHashCode(segments);
    }
}
