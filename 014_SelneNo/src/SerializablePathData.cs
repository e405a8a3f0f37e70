/*
 * JSON-serialisable snapshot of a GraphicsPath's point array and point type array, the only two
 * opted-in properties. A null path leaves both null, and ToGraphicsPath then returns null;
 * otherwise it rebuilds a GraphicsPath from the stored points and types.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
internal sealed class SerializablePathData
{
	private byte[] pathTypes;

	private PointF[] pathPoints;

	public SerializablePathData(GraphicsPath graphicsPath)
	{
		if (graphicsPath == null)
		{
			return;
		}
		PathTypes = graphicsPath.PathTypes;
		PathPoints = graphicsPath.PathPoints;
	}

	[JsonProperty]
	public byte[] PathTypes
	{
		get
		{
			return pathTypes;
		}
		set
		{
			pathTypes = value;
		}
	}

	[JsonProperty]
	public PointF[] PathPoints
	{
		get
		{
			return pathPoints;
		}
		set
		{
			pathPoints = value;
		}
	}

	public GraphicsPath ToGraphicsPath()
	{
		if (PathPoints == null || PathTypes == null)
		{
			return null;
		}
		var graphicsPath = new GraphicsPath(PathPoints, PathTypes);
		return graphicsPath;
	}
}
