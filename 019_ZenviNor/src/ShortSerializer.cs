/*
 * Writes the held short as invariant-culture decimal text, so -5 becomes "-5" under any locale.
 */
using System.Globalization;

internal sealed class ShortSerializer : ValueBase2<short>
{
    public override void Write(FbxAsciiWriter writer, bool flag)
    {
        short value = Value;
        writer.WriteText(value.ToString(CultureInfo.InvariantCulture));
    }
}
