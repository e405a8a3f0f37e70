/// <summary>
/// Positions a shape from style properties, acting only when the position property holds MIa.ec. In
/// that case wrapping is turned off, the z-index becomes a z-order, and left and top come from
/// explicit values or the layout box, each shifted by a margin.
/// </summary>
internal static class ShapePositionHelper
{
	internal static void ApplyPosition(gJa properties, ZenbeMex.Drawing.Shape shape, BIa box)
	{
		UIa position = properties[iEb.i(-612898478)];
		if (position == null)
		{
			return;
		}
		if (position.f().h(MIa.ec))
		{
			shape.WrapType = ZenbeMex.Drawing.WrapType.None;
			double zIndex = properties.h(iEb.i(-612903354));
			if (!Fs.k(zIndex))
			{
				int zOrder = th.a(zIndex);
				// A negative z-index puts the shape behind text and is offset by 65535, so -1
				// becomes 65534.
				if (zOrder < 0)
				{
					shape.BehindText = true;
					zOrder += 65535;
				}
				else
				{
					shape.BehindText = false;
					shape.ZOrder = zOrder;
				}
				ZenbeMex.Paragraph paragraph = (ZenbeMex.Paragraph)((ZenbeMex.Node)shape).f();
				if (paragraph.ParentStory is ZenbeMex.HeaderFooter)
				{
					// Shapes in a header or footer get 65536 more, and the assignment below
					// overrides the ZOrder set earlier.
					zOrder += 65536;
				}
				shape.ZOrder = zOrder;
			}
			double leftValue = properties.g(iEb.i(-612903640));
			double left = ((!Fs.k(leftValue)) ? leftValue : box.t().d());
			double marginLeft = properties.g(iEb.i(-612474955));
			if (!Fs.k(marginLeft))
			{
				left += marginLeft;
			}
			shape.Left = left;
			double top = box.v().d();
			double marginTop = properties.g(iEb.i(-612474911));
			if (!Fs.k(marginTop))
			{
				top += marginTop;
			}
			shape.Top = top;
		}
	}
}
