/*
 * Holds a brush, a uint of flags and an array of points on top of a base style. Value equality
 * combines the base's IsSameAs check with all three fields.
 */
#pragma warning disable

/// <summary>
/// A style key holding a brush, flags and points.
/// </summary>
internal sealed class StyleKey : StyleBase2
{
    private GridBox brush;
    private uint flags;
    private IntegerPoint[] items;

    internal GridBox GetBrush()
    {
        return brush;
    }

    internal void SetBrush(GridBox value)
    {
        brush = value;
    }

    internal uint GetFlags()
    {
        return flags;
    }

    internal void SetFlags(uint value)
    {
        flags = value;
    }

    internal IntegerPoint[] GetItems()
    {
        return items;
    }

    internal void SetItems(IntegerPoint[] value)
    {
        items = value;
    }

    protected bool IsEqualTo(StyleKey other)
    {
        // IsSameAs on the base runs first, so a mismatch there skips the field checks.
        return IsSameAs(other)
            && object.Equals(brush, other.brush)
            && flags == other.flags
            && TextLayout2.ArraysEqual<IntegerPoint>(items, other.items);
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
        return IsEqualTo((StyleKey)obj);
    }

    public override int GetHashCode()
    {
        unchecked
        {
            // Starts from the base hash, then folds in each field with multiplier 397.
            int hashCode = base.GetHashCode();
            hashCode = (hashCode * 397) ^ (brush != null ? brush.GetHashCode() : 0);
            // Flags wrap into an int unchecked, so 0xFFFFFFFF contributes -1.
            hashCode = (hashCode * 397) ^ (int)flags;
            hashCode = (hashCode * 397) ^ ArrayHelper.GetArrayHashCode(items);
            return hashCode;
        }
    }
}
