/*
 * Appends values into a growing object array one slot at a time. Floats are stored as strings
 * formatted with the writer's culture, and a point is stored as two consecutive entries, X then Y.
 */
using System.Drawing;

internal sealed class ArrayWriter : ArrayCursor<ArrayWriter, object[]>
{
	public override ArrayWriter Wrap(object value)
	{
		EnsureCapacity(1);
		object[] items = GetItems();
		int position = GetPosition();
		SetPosition(position + 1);
		items[position] = value;
		return this;
	}

	public ArrayWriter Write(float value)
	{
		return Wrap(value.ToString(culture));
	}

	public ArrayWriter Write(PointF point)
	{
		Write(point.X);
		return Write(point.Y);
	}
}
