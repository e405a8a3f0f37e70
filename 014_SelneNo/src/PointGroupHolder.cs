/*
 * Wraps an array of point arrays so that Json.NET can serialize it and rebuild it through the
 * constructor.
 */
using SelneNo;
using Newtonsoft.Json;

//JSON Related
[JsonObject(MemberSerialization.OptIn)]
internal sealed class PointGroupHolder
{
	[JsonProperty]	private PointF[][] points;
	
	[JsonConstructor]	public PointGroupHolder(PointF[][] points)
	{
		this.points = points;
	}
	
	public PointF[][] GetPoints()
	{
		return this.points;
	}
}
