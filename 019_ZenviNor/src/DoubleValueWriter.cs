/*
 * Writes the double into FBX ASCII text with invariant-culture formatting; the flag argument is
 * not used.
 */
using System.Globalization;

internal sealed class DoubleValueWriter : ValueBase2<double>
{
    public override void Write(FbxAsciiWriter a, bool b)
    {
        a.WriteText(this.Value.ToString(CultureInfo.InvariantCulture));
    }
}
