/*
 * Writes a RasterImage record's kzo() and v() values to the stream as two 32-bit floats. Any other
 * record type fails the cast.
 */
using System.IO;

internal sealed class FloatHeaderWriter : ReaderBase
{
	public FloatHeaderWriter()
	{
	}

	internal override void WriteHeader(EmfPlusRecord d, Stream v)
	{
		var d2 = (RasterImage)((object)d);
		var binaryWriter = new BinaryWriter(v);
		binaryWriter.Write((float)(d2.kzo()));
		binaryWriter.Write((float)(d2.v()));
	}
}
