/*
 * Wraps each image of a worksheet in a Pair tagged with the same pooled string when the builder is
 * constructed.
 */
using System.Collections;

internal sealed class PairBuilder2
{
	[Tracked]
	internal Worksheet3 container;

	internal ArrayList pairs;

	internal PairBuilder2(Worksheet3 sheet)
	{
		container = sheet;
		BuildPairs();
	}

	private void BuildPairs()
	{
		// With no images, pairs stays null and not an empty list.
		if (container.images == null || container.images.Count == 0)
		{
			return;
		}
		pairs = new ArrayList();
		foreach (object image in container.images)
		{
			// Each element is cast to SheetGraphic, so any other element type throws
			// InvalidCastException.
			Pair pair = new Pair((SheetGraphic)image, StringPool.Lookup(-187721598));
			pairs.Add(pair);
		}
	}
}
