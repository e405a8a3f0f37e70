/*
 * Implements ISerializationHost by handing reads and writes straight to JsonHelper; the selector
 * getter returns null and SetSelector ignores its argument, so no selector is kept.
 */
using System.IO;
using System.Runtime.Serialization;

internal sealed class BinaryObjectSerializer : ISerializationHost
{
	[System.Runtime.CompilerServices.SpecialName]
	public ISurrogateSelector __ndae3709699c1d99deacc501e()
	{
		return null;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public void SetSelector(ISurrogateSelector selector)
	{
	}

	public object Deserialize(Stream stream)
	{
		return JsonHelper.DeserializeFromStream(stream);
	}

	public void Serialize(Stream stream, object graph)
	{
		JsonHelper.SerializeToStream(graph, stream);
	}
}
