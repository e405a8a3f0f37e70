/*
 * Holds a source and destination integer pair; under opt-in serialization only these two private
 * fields, marked JsonProperty, are read from and written to JSON.
 */
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
internal sealed class SourceDestinationPair
{
	[JsonProperty]
	private int source;

	[JsonProperty]
	private int destination;

	public int GetSource()
	{
		return source;
	}

	public void SetSource(int value)
	{
		source = value;
	}

	public int GetDestination()
	{
		return destination;
	}

	public void SetDestination(int value)
	{
		destination = value;
	}
}
