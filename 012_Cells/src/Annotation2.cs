/*
 * Holds an annotation's name, style, title, list of points, visibility and an optional anchor made
 * of an index and a point. Visibility is a single flag that starts false, and the Hidden methods
 * read and write it inverted.
 */
using System.Collections;
using System.Drawing;
#pragma warning disable CS0626

internal sealed class Annotation2
{
	private string name;

	[TrackedAttribute]
	private CellEditor style;

	private string title;

	private System.Collections.ArrayList points;

	/// <summary>
	/// -1 means no anchor. HasAnchor tests only this field, so SetAnchor(-1, p) stores the point
	/// but still reports no anchor.
	/// </summary>
	internal int anchorIndex = -1;

	internal PointF anchorPoint;

	private bool visible;

	public string GetName()
	{
		return name;
	}

	public void SetName(string value)
	{
		name = value;
	}

	public CellEditor GetStyle()
	{
		return style;
	}

	public void SetStyle(CellEditor value)
	{
		style = value;
	}

	public string GetTitle()
	{
		return title;
	}

	public void SetTitle(string value)
	{
		title = value;
	}

	public System.Collections.ArrayList GetPoints()
	{
		return points;
	}

	public void SetPoints(System.Collections.ArrayList value)
	{
		points = value;
	}

	internal void SetAnchor(int index, PointF point)
	{
		anchorIndex = index;
		anchorPoint = point;
	}

	internal bool HasAnchor()
	{
		return anchorIndex != -1;
	}

	public bool IsVisible()
	{
		return visible;
	}

	public void SetVisible(bool value)
	{
		visible = value;
	}

	public bool IsHidden()
	{
		return !visible;
	}

	/// <summary>
	/// Writes the same flag as SetVisible, inverted, so SetHidden(true) makes IsVisible return
	/// false.
	/// </summary>
	public void SetHidden(bool value)
	{
		visible = !value;
	}
}
