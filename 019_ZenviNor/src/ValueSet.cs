/*
 * Holds a float array and a uint flag word, each reached through a getter and setter pair, and
 * gives the pair value semantics: equality and hashing use the array contents together with the
 * flags, and a kind number is derived from the flags alone.
 */
using System.Linq;
using System.Text;

internal sealed class ValueSet : ChangeNotifier3
{
    private float[] values;
    private uint flags;

    internal float[] GetValues()
    {
        return values;
    }

    internal void SetValues(float[] value)
    {
        values = value;
    }

    internal uint GetFlags()
    {
        return flags;
    }

    internal void SetFlags(uint value)
    {
        flags = value;
    }

    public override string ToString()
    {
        var temp = new StringBuilder();
        // Each value is followed by a separator taken from the resource strings, so the built text
        // also ends with one.
        foreach (float f in values)
        {
            temp.Append(f);
            temp.Append(ResourceStrings2.GetString(-923333588));
        }
        return string.Format(ResourceStrings2.GetString(-923730756), temp, flags);
    }

    protected bool ValuesEqual(ValueSet other)
    {
        // The arrays are compared first, and the flags decide only once the contents match.
        if (TextLayout2.ArraysEqual<float>(values, other.values))
        {
            return flags == other.flags;
        }

        return false;
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }

        if ((object)this == obj)
        {
            return true;
        }

        if (obj.GetType() != GetType())
        {
            return false;
        }

        return ValuesEqual((ValueSet)obj);
    }

    /// <summary>
    /// The hash uses the array contents, as equality does, so two equal sets with separate arrays
    /// hash alike.
    /// </summary>
    public override int GetHashCode()
    {
        int temp = ArrayHelper.GetArrayHashCode(values);
        return (temp * 397) ^ (int)flags;
    }

    internal override int GetKind()
    {
        // Flags 0 give 4 and flags 2 give 12; the uint is cast to int before the arithmetic.
        return 4 + (int)flags * 4;
    }
}
