/*
 * Writes the value of a record held as UShortValueHolder to the stream and always reports success.
 */
using System.IO;

internal sealed class ValueWriter3 : EntityWriter4
{
	internal override bool WriteContent(ShapeRecord5 record, Stream stream)
	{
		UShortValueHolder valueHolder = (UShortValueHolder)record;
		new BinaryWriter(stream).Write(valueHolder.GetValue());
		return true;
	}
}
