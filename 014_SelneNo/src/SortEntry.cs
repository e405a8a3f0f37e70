/*
 * Holds two private ints that Newtonsoft.Json serializes only because they are marked
 * JsonProperty.
 */
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
internal sealed class SortEntry
{
	[JsonProperty]
	private int order;

	[JsonProperty]
	private int flag;

	public SortEntry(int order, int flag)
	{
		this.order = order;
		this.flag = flag;
	}
}
