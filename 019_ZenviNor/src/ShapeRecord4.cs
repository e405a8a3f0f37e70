/*
 * Plain data holder that pairs each of its seven shape fields with a getter and a setter. Setters
 * store values as given, so the vertex array is shared with the caller, not copied.
 */
using ZenviNor;

internal sealed class ShapeRecord4 : BrushData
{
	private EntityFlags background;

	private ContentInfo outline;

	private int rank;

	private PointF anchor;

	/// <summary>
	/// No length or content checks; null is stored and returned unchanged.
	/// </summary>
	private int[] vertices;

	private RecordPayload extents;

	private StyleBundle style;

	public EntityFlags Background()
	{
		return background;
	}

	public void SetBackground(EntityFlags value)
	{
		background = value;
	}

	public ContentInfo Outline()
	{
		return outline;
	}

	public void SetOutline(ContentInfo value)
	{
		outline = value;
	}

	public int Rank()
	{
		return rank;
	}

	public void SetRank(int value)
	{
		rank = value;
	}

	public PointF Anchor()
	{
		return anchor;
	}

	public void SetAnchor(PointF value)
	{
		anchor = value;
	}

	public int[] Vertices()
	{
		return vertices;
	}

	public void SetVertices(int[] value)
	{
		vertices = value;
	}

	public RecordPayload Extents()
	{
		return extents;
	}

	public void SetExtents(RecordPayload value)
	{
		extents = value;
	}

	public StyleBundle Style()
	{
		return style;
	}

	public void SetStyle(StyleBundle value)
	{
		style = value;
	}
}
