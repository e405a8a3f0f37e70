/*
 * Checks that the ink, the parent element and the property collection are all non-null, throwing
 * ArgumentNullException for the first one that is missing, then hands all four arguments to
 * InkHelper.Render.
 */
using Aspose.Slides.Ink;
using System;

internal static class InkShapeHelper
{
	internal static void AddInkShape(IInk ink, ElementNode2 parent, PropertyCollection properties, DrawingMode mode)
	{
		if (ink == null)
			throw new ArgumentNullException(StringTable.Lookup(678707949), StringTable.Lookup(678708128));

		if (parent == null)
			throw new ArgumentNullException(StringTable.Lookup(678707962), StringTable.Lookup(678710728));

		if (properties == null)
			throw new ArgumentNullException(StringTable.Lookup(678707959), StringTable.Lookup(678710541));

		InkHelper.Render(ink, parent, properties, mode);
	}
}
