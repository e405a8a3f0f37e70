/*
 * Holds a drawing element's style, layer, weight, line type, pen width, flags, start and end
 * points and a VersionedHeader body as plain get/set pairs. The setters store values as given,
 * with no checks or derived state.
 */
using ZenviNor;

/// <summary>
/// Derives from Element5, so it can be passed wherever an Element5 is expected, such as a
/// processor's Process method.
/// </summary>
internal class DimensionStyle : Element5
{
	private ColorIndex style;

	private short layer;

	private short weight;

	private Point startPoint;

	private short lineType;

	private short penWidth;

	private Point endPoint;

	private short flags;

	/// <summary>
	/// Stays null until SetBody is called; GetBody returns whatever was last set.
	/// </summary>
	private VersionedHeader body;

	public ColorIndex GetStyle()
	{
		return style;
	}

	public void SetStyle(ColorIndex value)
	{
		style = value;
	}

	public short GetLayer()
	{
		return layer;
	}

	public void SetLayer(short value)
	{
		layer = value;
	}

	public short GetWeight()
	{
		return weight;
	}

	public void SetWeight(short value)
	{
		weight = value;
	}

	public Point GetStartPoint()
	{
		return startPoint;
	}

	public void SetStartPoint(Point value)
	{
		startPoint = value;
	}

	public short GetLineType()
	{
		return lineType;
	}

	public void SetLineType(short value)
	{
		lineType = value;
	}

	public short GetPenWidth()
	{
		return penWidth;
	}

	public void SetPenWidth(short value)
	{
		penWidth = value;
	}

	public Point GetEndPoint()
	{
		return endPoint;
	}

	public void SetEndPoint(Point value)
	{
		endPoint = value;
	}

	public short GetFlags()
	{
		return flags;
	}

	public void SetFlags(short value)
	{
		flags = value;
	}

	public VersionedHeader GetBody()
	{
		return body;
	}

	public void SetBody(VersionedHeader value)
	{
		body = value;
	}
}
