/*
 * Holds a label, a caption, four edge coordinates and a list of items as plain fields with paired
 * get and set methods and no validation. The items list stays null until Items(ArrayList) assigns
 * one, and the coordinates start at zero.
 */
using System.Collections;

internal sealed class ShapeLayout
{
	private string label;

	private string caption;

	private double left;

	private double top;

	private double right;

	private double bottom;

	private ArrayList items;

	internal string Label()
	{
		return label;
	}

	internal void Label(string value)
	{
		label = value;
	}

	internal string Caption()
	{
		return caption;
	}

	internal void Caption(string value)
	{
		caption = value;
	}

	internal double Left()
	{
		return left;
	}

	internal void Left(double value)
	{
		left = value;
	}

	internal double Top()
	{
		return top;
	}

	internal void Top(double value)
	{
		top = value;
	}

	internal double Right()
	{
		return right;
	}

	internal void Right(double value)
	{
		right = value;
	}

	internal double Bottom()
	{
		return bottom;
	}

	internal void Bottom(double value)
	{
		bottom = value;
	}

	internal ArrayList Items()
	{
		return items;
	}

	internal void Items(ArrayList value)
	{
		items = value;
	}
}
