/*
 * Builds the border of a positioned element from four separately styled sides. Each side is a
 * stroke builder that starts with the border's own color and width, and SetSegment can restyle any
 * one of them. GetEdges lays the four sides on the element's rectangle and collects the scene
 * nodes each side produces.
 */
using System.Collections.Generic;
using System.Drawing;

#region Classes

/// <summary>
/// Border with a separately stroked segment for each side.
/// </summary>
internal sealed class BorderStyle
{
	/// <summary>
	/// Indexed by the integer value of BorderSide: GetEdges reads slot 0 as left, 1 as top, 2 as
	/// right and 3 as bottom.
	/// </summary>
	private PathStrokeBuilder[] sides;

	private ArgbColor borderColor;

	private float borderWidth;

	#region Constructors
	public BorderStyle()
	{
		this.sides = new PathStrokeBuilder[4];
		this.borderColor = ArgbColor.Black;
		this.borderWidth = 1.0f;
		for (var i = 0; i < 4; i++)
		{
			this.sides[i] = new PathStrokeBuilder(GetBorderColor(), GetBorderWidth());
		}
	}

	public BorderStyle(ArgbColor color, float width)
	{
		sides = new PathStrokeBuilder[4];
		borderColor = color;
		borderWidth = width;
		for (var i = 0; i < 4; i++)
		{
			this.sides[i] = new PathStrokeBuilder(GetBorderColor(), GetBorderWidth());
		}
	}
	#endregion

	#region Methods
	public ArgbColor GetBorderColor()
	{
		return borderColor;
	}

	public float GetBorderWidth()
	{
		return borderWidth;
	}

	/// <summary>
	/// The enum's integer value picks the slot, so it must lie in 0..3 or the array write throws
	/// IndexOutOfRangeException.
	/// </summary>
	public void SetSegment(BorderSide side, ArgbColor color, float width)
	{
		var builder = new PathStrokeBuilder(color, width);
		var index = (int)side;
		sides[index] = builder;
	}

	public SceneNode[] GetEdges(PositionedElement element)
	{
		var edges = new List<SceneNode>();
		// The four segments follow one another around the rectangle: bottom-left up to top-left,
		// across to top-right, down to bottom-right, then back to bottom-left.
		var rect = new RectangleF(element.Location(), element.Size());
		if (sides[0] != null)
		{
			// left edge
			edges.AddRange(sides[0].BuildSegments(new PointF(rect.Left, rect.Bottom), new PointF(rect.Left, rect.Top)));
		}

		if (sides[1] != null)
		{
			// top edge
			edges.AddRange(sides[1].BuildSegments(new PointF(rect.Left, rect.Top), new PointF(rect.Right, rect.Top)));
		}

		if (sides[2] != null)
		{
			// right edge
			edges.AddRange(sides[2].BuildSegments(new PointF(rect.Right, rect.Top), new PointF(rect.Right, rect.Bottom)));
		}

		if (sides[3] != null)
		{
			// bottom edge
			edges.AddRange(sides[3].BuildSegments(new PointF(rect.Right, rect.Bottom), new PointF(rect.Left, rect.Bottom)));
		}

		return edges.ToArray();
	}
	#endregion
}
#endregion
