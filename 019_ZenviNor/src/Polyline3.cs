/*
 * Drawable of the Insert kind whose only point comes from its container. When the container is a
 * WrapperEntryHandler, GetPoints returns that container's first three coordinates with 1 as the
 * fourth component; for any other container it returns an empty list. Clone3 builds a copy on the
 * same container and fills it through FillClone.
 */
using ZenviNor.FileFormats.Dwf.Whip.Objects.Drawable;
using ZenviNor.Primitives;
using System.Collections.Generic;

internal sealed partial class Polyline3 : BoundedDrawable2
{
	protected override DrawableKind GetFlags()
	{
		return DrawableKind.Insert;
	}

	public override List<Point3D> GetPoints()
	{
		List<Point3D> list = new List<Point3D>();
		if (GetContainer() is WrapperEntryHandler handler)
		{
			list.Add(new Point3D(handler.GetCoordinates()[0], handler.GetCoordinates()[1], handler.GetCoordinates()[2], 1d));
		}
		return list;
	}

	internal override IDwfDrawableVisitor CreateRenderer()
	{
		return new InsertBlockBuilder();
	}

	internal override void Accept(WhipVisitor visitor)
	{
		visitor?.Visit(this);
	}

	internal override DwfWhipDrawable Clone3()
	{
		Polyline3 clone = new Polyline3(GetContainer());
		FillClone(clone);
		return clone;
	}
}
