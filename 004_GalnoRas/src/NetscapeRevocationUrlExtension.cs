/*
 * UTF-8 text value whose string form carries a fixed label prefix.
 */
#pragma warning disable
internal sealed class NetscapeRevocationUrlExtension : Utf8Text
{
	public override string ToString()
	{
		return "NetscapeRevocationUrl: " + Text();
	}
}
#pragma warning restore
