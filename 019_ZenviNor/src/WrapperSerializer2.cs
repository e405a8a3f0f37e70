/*
 * Serializes a nullable SolidFill as a presence flag followed, when present, by its colour written
 * with the registered ArgbColor3 converter; Read follows the same order.
 */
using System.IO;

internal sealed class WrapperSerializer2 : IBinarySerializer
{
	public void Write(object value, BinaryWriter writer)
	{
		writer.Write(value != null);
		if (value != null)
		{
			SerializerRegistry3.GetConverter(typeof(ArgbColor3)).Write(((SolidFill)value).GetShape(), writer);
		}
	}

	public object Read(BinaryReader reader)
	{
		if (reader.ReadBoolean())
		{
			return new SolidFill((ArgbColor3)SerializerRegistry3.GetConverter(typeof(ArgbColor3)).Read(reader));
		}
		return null;
	}
}
