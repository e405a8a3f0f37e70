/*
 * Wraps another record builder and deletes shapes from some pages before passing the pages on.
 * This happens only on pages the classifier marks PagePart.end, and only while the Sorted option
 * is on. Filter copies the pages into an array, runs Process on each element by reference, then
 * returns what the wrapped builder makes of that array. ShouldRemove decides per shape from the
 * page's text runs, their vertical positions and the order values of shapes and runs.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

internal sealed class LayoutFilter : IRecordBuilder
{
	private delegate void ItemAction(ref PageLayout2 page);

	private readonly IRecordBuilder inner;

	private readonly IPageClassifier classifier;

	private readonly IStringSet settings;

	private readonly IFontFactory2 fontFactory;

	public LayoutFilter(AlignmentLayout layout, IPageClassifier pageClassifier, IFontFactory2 factory, IStringSet options)
	{
		inner = layout;
		classifier = pageClassifier;
		settings = options;
		fontFactory = factory;
	}

	public IReadOnlyList<ContentSource2> Filter(IReadOnlyCollection<PageLayout2> items)
	{
		ItemAction action = Process;
		PageLayout2[] pages = items.ToArray();
		for (int i = 0; i < pages.Length; i++)
		{
			action(ref pages[i]);
		}
		return inner.Filter(pages);
	}

	private void Process(ref PageLayout2 page)
	{
		PageLayout2 region = page;
		if (classifier.Classify(region) != PagePart.end)
		{
			return;
		}
		if (settings.Sorted())
		{
			// allInside holds when no text run has a Y below 0. It is computed once per page and
			// shared by every shape test.
			bool allInside = region.GetTextRuns().All((Item2 run) => run.GetPosition().Y >= 0f);
			// ToList materializes the matching shapes first, so every shape is judged before any
			// is removed.
			region.GetShapes().Where((Shape2 shape) => ShouldRemove(shape, region, allInside)).ToList().ForEach(region.RemoveShape);
		}
	}

	private bool ShouldRemove(Shape2 shape, PageLayout2 region, bool allInside)
	{
		// A shape that overlaps the page bounds and comes before the first text run in order is
		// removed at once. This check runs before the 80% coverage check below, which could
		// otherwise keep it.
		if (allInside && GeometryHelpers.Overlaps(shape.GetBounds(), region.GetPageBounds(), false) && region.GetTextRuns().Count > 0 && region.GetTextRuns().First().GetOrder() > shape.GetOrder())
		{
			return true;
		}
		// Otherwise, a shape with order above 0 that covers at least 80% of the page bounds is
		// kept.
		if (shape.GetOrder() > 0 && RectangleExtensions.GetOverlapRatio(shape.GetBounds(), region.GetPageBounds()) >= 0.8f)
		{
			return false;
		}
		IReadOnlyCollection<Item2> runs = region.GetTextRuns();
		bool wide = shape.GetBounds().Width >= 0.8f * region.GetWidth();
		bool tall = shape.GetBounds().Height >= 0.8f * region.GetHeight();
		if (tall)
		{
			// For a tall shape, runs in the top or bottom tenth are ignored: with a height of
			// 1000, runs at Y 50 or 950 don't count, but a run at exactly Y 100 does.
			runs = region.GetTextRuns().Where((Item2 run) => !IsNearEdge(run, region.GetSize())).ToArray();
		}
		// `&&` binds looser than `|`, so this reads Any(...) && (tall | wide). With a region width
		// of 500, a 400-wide shape counts as wide.
		return runs.Any((Item2 run) => shape.GetOrder() > run.GetOrder()) && tall | wide;
	}

	private bool IsNearEdge(Item2 run, SizeF size)
	{
		if (run.GetPosition().Y < size.Height * 0.1f)
		{
			return true;
		}
		if (run.GetPosition().Y > size.Height * 0.9f)
		{
			return true;
		}
		return false;
	}
}
