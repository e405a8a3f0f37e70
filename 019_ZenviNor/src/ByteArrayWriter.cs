/*
 * Writes a record's raw byte array to the stream as it is; a null array writes nothing but still
 * returns true.
 */
using System.IO;

internal sealed class ByteArrayWriter : EntityWriter4
{
	internal override bool WriteContent(ShapeRecord5 record, Stream stream)
	{
		DataHolder2 holder = (DataHolder2)record;
		if (holder.Data() != null)
		{
			new BinaryWriter(stream).Write(holder.Data());
		}
		return true;
	}
}
