/*
 * Writes the long array as FBX ASCII text, formatting each item with the invariant culture;
 * oldFormat is not used.
 */
using System.Globalization;

internal sealed class Int64ArraySerializer : ValueBase2<long[]>
{
	public override void Write(FbxAsciiWriter writer, bool oldFormat)
	{
		FbxNodeExtensions.WriteArray<long>(new ArrayEnumerator<long>(Value), writer, item => item.ToString(CultureInfo.InvariantCulture));
	}
}
