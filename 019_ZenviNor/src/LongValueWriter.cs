/*
 * Writes the long value as text in invariant culture formatting and ignores the flag.
 */
using System.Globalization;

internal sealed class LongValueWriter : ValueBase2<long>
{
    public override void Write(FbxAsciiWriter writer, bool flag)
    {
        writer.WriteText(Value.ToString(CultureInfo.InvariantCulture));
    }
}
