/*
 * Writes its float array to an FBX ASCII writer, formatting each element with the invariant
 * culture so the decimal separator does not follow the current locale.
 */
using System.Globalization;
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class FloatArrayWriter : ValueBase2<float[]> {
    public override void Write(FbxAsciiWriter writer, bool flag) {
        FbxNodeExtensions.WriteArray<float>(new ArrayEnumerator<float>(Value), writer, v => v.ToString(CultureInfo.InvariantCulture));
    }
}
