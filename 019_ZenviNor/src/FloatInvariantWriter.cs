/*
 * Writes a float as ASCII text with invariant-culture formatting.
 */
using System.Globalization;

internal sealed class FloatInvariantWriter : ValueBase2<float>
{
    public override void Write(FbxAsciiWriter a, bool b)
    {
        a.WriteText(Value.ToString(CultureInfo.InvariantCulture));
    }
}
