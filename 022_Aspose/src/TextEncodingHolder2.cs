/*
 * Holds one static Encoding, obtained from Initializer.wvg with a name taken from StringTable.
 */
using System.Text;

internal sealed class TextEncodingHolder2
{
	public TextEncodingHolder2() { }
	private static readonly Encoding encoding = Initializer.wvg(StringTable.szd(1625614241));
}
