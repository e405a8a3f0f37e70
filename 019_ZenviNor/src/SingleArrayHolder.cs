/*
 * Holds an array of floats on top of FloatArrayKey. Equality needs the base content check and
 * matching arrays, ToString lists each value followed by a resource separator, and GetKind adds
 * four bytes for each item.
 */
using System.Text;

internal sealed class SingleArrayHolder : FloatArrayKey
{
    private float[] values;

    public float[] GetValues2()
    {
        return values;
    }

    public void SetValues2(float[] value)
    {
        values = value;
    }

    public override string ToString()
    {
        StringBuilder builder = new StringBuilder();
        foreach (float value in values) {
            // Each value is followed by the separator, so the last one is too.
            builder.Append(value.ToString() + ResourceStrings2.GetString(-923333588));
        }

        return string.Format(ResourceStrings2.GetString(-923731653), base.ToString(), builder);
    }

    private bool ValuesEqual(SingleArrayHolder other)
    {
        if (!EqualsContent(other)) {
            return false;
        }

        return TextLayout2.ArraysEqual(values, other.values);
    }

    public override bool Equals(object obj)
    {
        if (obj == null) {
            return false;
        }

        if ((object)this == obj) {
            return true;
        }

        // The class is sealed, so the is check accepts only this exact type.
        return obj is SingleArrayHolder && ValuesEqual((SingleArrayHolder)obj);
    }

    public override int GetHashCode()
    {
        int hash = base.GetHashCode() * 397;
        // Combines the hashes of the array's elements.
        int valuesHash = 0;
        if (values != null) {
            foreach (float value in values) {
                valuesHash = valuesHash * 31 + value.GetHashCode();
            }
        }
        return hash ^ valuesHash;
    }

    internal override int GetKind()
    {
        long baseSize = base.GetKind();
        int itemSize = 4;
        // The size grows by 4 for each GetCode(), not for each element of values. For example, a
        // base of 8 with code 3 gives 20.
        return (int)(baseSize + (uint)(itemSize * (int)GetCode()));
    }
}
