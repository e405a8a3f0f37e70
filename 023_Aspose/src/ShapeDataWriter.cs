/*
 * Writes a size record's width, then its height, to a binary stream.
 */
using System.IO;

internal sealed class ShapeDataWriter : WriterBase
{
	public ShapeDataWriter()
	{
	}

	internal override void WriteDimensions(BinaryWriter d, Record v)
	{
		SizeRecord sizeRecord = (SizeRecord)v;
		d.Write(sizeRecord.GetWidth());
		d.Write(sizeRecord.GetHeight());
	}
}
