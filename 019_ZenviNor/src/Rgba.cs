/*
 * Reads one colour as four bytes in red, green, blue, alpha order.
 */
using System.IO;

internal struct Rgba
{
	public byte Red;

	public byte Green;

	public byte Blue;

	public byte Alpha;

	public Rgba ReadColor(BinaryReader stream)
	{
		Red = stream.ReadByte();
		Green = stream.ReadByte();
		Blue = stream.ReadByte();
		Alpha = stream.ReadByte();
		// Returns a copy of the struct, because Rgba is a value type.
		return this;
	}
}
