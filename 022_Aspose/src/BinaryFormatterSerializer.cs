/*
 * Adapts StreamSerializer to IFormatterHost: Serialize and Deserialize pass the stream and object
 * straight through, GetSurrogateSelector always returns null, and SetSurrogateSelector ignores its
 * argument.
 */
using System.IO;
using System.Runtime.Serialization;

internal sealed class BinaryFormatterSerializer : IFormatterHost
{
	public ISurrogateSelector GetSurrogateSelector()
	{
		return null;
	}

	public void SetSurrogateSelector(ISurrogateSelector selector)
	{
	}

	public object Deserialize(Stream serializationStream)
	{
		return StreamSerializer.ReadObject(serializationStream);
	}

	public void Serialize(Stream serializationStream, object graph)
	{
		StreamSerializer.WriteObject(graph, serializationStream);
	}
}
