/*
 * Writes an integer array as an ASCII array, formatting each element culture-invariantly so the
 * output ignores the current locale.
 */
using System.Globalization;

internal sealed class IntArraySerializer : ValueBase2<int[]>
{
    public override void Write(FbxAsciiWriter writer, bool flag)
    {
        FbxNodeExtensions.WriteArray<int>(new ArrayEnumerator<int>(Value), writer, delegate (int item)
        {
            return item.ToString(CultureInfo.InvariantCulture);
        });
    }
}
