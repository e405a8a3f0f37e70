/*
 * Pairs a fixed shape with a name that may be changed later.
 */
using ZenbeMex.Drawing;

internal sealed class ShapeTag
{
	private readonly ShapeBase shape;

	private string name;

	internal ShapeTag(ShapeBase d, string e)
	{
		shape = d;
		SetName(e);
	}

	internal ShapeBase GetShape()
	{
		return shape;
	}

	internal string GetName()
	{
		return name;
	}

	internal void SetName(string d)
	{
		name = d;
	}
}
