/*
 * Contains only a private nested type that holds a list of Rectangle values.
 */
using System.Collections.Generic;
using Aspose.PSD;

internal sealed class RectangleStore
{

	private sealed class RectangleSet
	{
		readonly List<Rectangle> rectangles = new List<Rectangle>();
	}
}
