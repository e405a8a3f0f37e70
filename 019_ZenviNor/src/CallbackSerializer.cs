/*
 * Adapts a pair of delegates to IBinarySerializer: Write passes the value and writer to the stored
 * write callback, and Read returns whatever the stored read callback produces.
 */
using System.IO;

internal sealed class CallbackSerializer : IBinarySerializer
{
	private readonly SerializerRegistry3.ValueWriter writer;

	private readonly SerializerRegistry3.ValueReader reader;

	public CallbackSerializer(SerializerRegistry3.ValueWriter valueWriter, SerializerRegistry3.ValueReader valueReader)
	{
		writer = valueWriter;
		reader = valueReader;
	}

	public void Write(object value, BinaryWriter binaryWriter)
	{
		writer(value, binaryWriter);
	}

	public object Read(BinaryReader binaryReader)
	{
		return reader(binaryReader);
	}
}
