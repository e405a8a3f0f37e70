/*
 * Holds a float array together with a count, and gives them a text form, content-based equality
 * and a kind value derived from the count.
 */
using System.Text;

internal sealed class FloatVector : ChangeNotifier3
{
    private float[] values;
    internal float[] GetValues() { return values; }
    internal void SetValues(float[] value) { values = value; }
    private int count;
    internal int GetCount() { return count; }
    internal void SetCount(int value) { count = value; }

    public override string ToString()
    {
	    var sb = new StringBuilder();
	    // Each value is followed by the separator, the last one included, and the joined text and
	    // the count then fill the format string.
	    foreach (var coord in values)
	    {
		    sb.Append(coord);
		    sb.Append(ResourceStrings2.GetString(-923333588));
	    }

	    return string.Format(ResourceStrings2.GetString(-923731411), sb, count);
    }

    protected bool MatchesValues(FloatVector other)
    {
        // Arrays are compared by content here, and GetHashCode below hashes their contents too.
        return TextLayout2.ArraysEqual<float>(values, other.values) && count == other.count;
    }

    public override bool Equals(object obj)
    {
        if (ReferenceEquals(null, obj))
        {
            return false;
        }

        if (ReferenceEquals(this, obj))
        {
            return true;
        }

        return obj.GetType() == this.GetType() && MatchesValues((FloatVector)obj);
    }

    public override int GetHashCode()
    {
	    unchecked
	    {
		    // The array hash is multiplied by 397 before the XOR with count; unchecked lets
		    // overflow wrap instead of throwing.
		    return (ArrayHelper.GetArrayHashCode(values) * 397) ^ count;
	    }
    }

    internal override int GetKind()
    {
	     // Four plus four per counted element: a count of 3 gives 16.
	     return 4 + count * 4;
    }
}
