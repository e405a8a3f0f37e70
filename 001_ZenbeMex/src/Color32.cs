/*
 * Holds four byte channels and writes them to a stream as four bytes in red, green, blue, alpha
 * order, which matches ByteSize of 4. ToString includes only the red and green values.
 */
using System.IO;

internal sealed class Color32
{
	public static readonly int ByteSize = 4;

	public byte Red;

	public byte Green;

	private byte blue;

	private byte alpha;

	public Color32(byte red, byte green, byte blue, byte alpha)
	{
		Red = red;
		Green = green;
		this.blue = blue;
		this.alpha = alpha;
	}

	public void WriteTo(Stream stream)
	{
		stream.WriteByte(Red);
		stream.WriteByte(Green);
		stream.WriteByte(blue);
		stream.WriteByte(alpha);
	}

	static Color32()
	{
	}

	public override string ToString()
	{
		return StringTable2.Lookup(-2076479481) + Red.ToString() + StringTable2.Lookup(-2076844885) + Green.ToString();
	}
}
