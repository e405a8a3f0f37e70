/*
 * Reads four consecutive signed 16-bit integers from the stream into the four components of a new
 * PixelColor, in order.
 */
using System.IO;

internal sealed class Int16RecordReader : BinaryElementReader
{
	public Int16RecordReader()
	{
	}

	internal override Record ReadElement(BinaryReader reader)
	{
		PixelColor element = new PixelColor();
		element.SetFirst(reader.ReadInt16());
		element.SetSecond(reader.ReadInt16());
		element.SetThird(reader.ReadInt16());
		element.SetFourth(reader.ReadInt16());
		return element;
	}
}
