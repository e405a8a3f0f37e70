/*
 * Adds a group shape, then creates and applies a wrapper for each child element of the wrapped
 * element.
 */
using Aspose.Slides;

internal sealed class GroupShapeWrapper : ShapeWrapperBase, IComponentBinder
{
	private IGroupShape groupShape;

	internal override IShapeCollection GetShapes()
	{
		if (groupShape != null)
		{
			IShapeCollection shapes = groupShape.Shapes;

			return shapes;
		}

		return base.GetShapes();
	}

	public void Apply(ISlideComponent component, ITextFrame textFrame = null)
	{
		// Once groupShape is set, GetShapes returns the group's own collection instead of the base
		// one.
		groupShape = ShapeWrapperBase.AddShape(this) as IGroupShape;

		ElementNode4 child = GetElement().FirstChildElement as ElementNode4;

		while (child != null)
		{
			ShapeWrapperBase.CreateShapeWrapper(this, child).Apply(null, null);

			child = child.FindNextOfType() as ElementNode4;
		}
	}
}
