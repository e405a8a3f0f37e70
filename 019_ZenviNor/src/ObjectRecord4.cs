/// <summary>
/// Holds a pen, a flags word and an array of short-point handles on top of the base style data,
/// with value equality. Equals needs the same runtime type, then compares the base data through
/// ctad, the pen through object.Equals, the flags, and the handles element by element through
/// ArraysEqual. GetHashCode starts from the base hash and folds in the same fields with
/// multiply-by-397 and XOR inside unchecked, so overflow wraps silently. The setters store the
/// given references, so a handles array changed later by the caller also changes this record.
/// </summary>
internal sealed class ObjectRecord4 : StyleBase2
{
    private GridBox pen;
    private uint flags;
    private ShortPoint[] handles;

    internal GridBox GetPen()
    {
        return pen;
    }

    internal void SetPen(GridBox value)
    {
        pen = value;
    }

    internal uint GetFlags()
    {
        return flags;
    }

    internal void SetFlags(uint value)
    {
        flags = value;
    }

    internal ShortPoint[] GetHandles()
    {
        return handles;
    }

    internal void SetHandles(ShortPoint[] value)
    {
        handles = value;
    }

    protected bool IsEqualTo(ObjectRecord4 other)
    {
        return ctad(other)
            && object.Equals(pen, other.pen)
            && flags == other.flags
            && TextLayout2.ArraysEqual<ShortPoint>(handles, other.handles);
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }

        if (object.ReferenceEquals(this, obj))
        {
            return true;
        }

        if (obj.GetType() != GetType())
        {
            return false;
        }

        return IsEqualTo((ObjectRecord4)obj);
    }

    public override int GetHashCode()
    {
        unchecked
        {
            int hashCode = base.GetHashCode();
            hashCode = (hashCode * 397) ^ (pen != null ? pen.GetHashCode() : 0);
            hashCode = (hashCode * 397) ^ (int)flags;
            // Handle contents are hashed element by element, matching the comparison in Equals.
            hashCode = (hashCode * 397) ^ ArrayHelper.GetArrayHashCode(handles);
            return hashCode;
        }
    }
}
