/*
 * Turns a ContourItem into a DrawingShape. Populate groups the item's nodes into paragraphs; Build
 * then attaches a border and a fill chosen from the item's FontScheme state, and discards shapes
 * that end up with nothing to draw. BuildInto only adds paragraphs to a shape the caller supplies.
 * Both static entry points make a fresh builder per call, so calls share no state.
 */
using System;
internal sealed class ContentBuilder
{
	private ContentBuilder(ContourItem info)
	{
		item = info;
	}
	internal static void BuildInto(ContourItem info, DrawingShape partPackage, ITextMeasure field)
	{
		ContentBuilder reader = new ContentBuilder(info);
		reader.BuildInto(partPackage, field);
	}
	internal static DrawingShape Build(ContourItem info, ITextMeasure field)
	{
		ContentBuilder reader = new ContentBuilder(info);
		return reader.Build(field);
	}
	private void BuildInto(DrawingShape partPackage, ITextMeasure field)
	{
		if (item.ekdz() == FontScheme.RemovedOrMoved)
			return;

		Populate(field, partPackage);
	}
	private DrawingShape Build(ITextMeasure field)
	{
		// Nothing is built for a removed or moved item unless ekdy() is true, and any exception
		// while building also yields null.
		if (!item.ekdy() && item.ekdz() == FontScheme.RemovedOrMoved)
			return null;
		try
		{
			DrawingShape partPackage = new DrawingShape();
			Populate(field, partPackage);
			if (item.ekdy())
				partPackage.dbyc(field.GetBorder());
			partPackage.dbyc(CreateFill(field, partPackage));
			
			// When dbyc() and dbyd() are both set and dbyd().efxx() is true, the fill is dropped;
			// the cast selects the FillSource2 overload of dbyc.
			if (partPackage.dbyc() != null && partPackage.dbyd() != null && partPackage.dbyd().efxx())
				partPackage.dbyc((FillSource2)null);

			if (partPackage.dbyc() == null && partPackage.dbyd() == null)
				return null;

			return partPackage;
		}
		catch (Exception)
		{
			return null;
		}
	}

	protected void Populate(ITextMeasure field, DrawingShape partPackage)
	{
		field.SetSize(item.ekdw(), item.ekdx());
		PathFigure currentParagraphInfo = null;
		// A paragraph is opened lazily for the next node. It is closed after a qqg node, or after
		// an ElementPainter once it holds at least one item; AddParagraph drops paragraphs that
		// are still empty.
		foreach (IChainable2 nodeInfo in item.ekdv())
		{
			if (currentParagraphInfo == null)
				currentParagraphInfo = new PathFigure();
			nodeInfo.Write(field, currentParagraphInfo);

			bool breakParagraphIsFound = false;
			if (nodeInfo is qqg)
				breakParagraphIsFound = true;
			if (nodeInfo is ElementPainter && currentParagraphInfo.copj() > 0)
				breakParagraphIsFound = true;

			if (breakParagraphIsFound)
			{
				AddParagraph(partPackage, currentParagraphInfo);
				currentParagraphInfo = null;
			}
		}
		if (currentParagraphInfo != null)
			AddParagraph(partPackage, currentParagraphInfo);
	}
	private IParagraphLayout CreateStyle()
	{
		// Each inserted state maps to a layout built with 0.6 or 0.803921568627451 and true.
		// RemovedOrMoved and Unknown give null, and any other value throws.
		switch (item.ekdz())
		{
			case FontScheme.InsertedInBoundsForInsertDeleteParagraphMarks:
				return new EasingCurve(0.6, true);
			case FontScheme.InsertedInBounds:
				return new EasingCurve(0.803921568627451, true);
			case FontScheme.Inserted:
				return new SubtitleNode(0.6, true);
			case FontScheme.InsertedOutOfBounds:
				return new SubtitleNode(0.803921568627451, true);
			case FontScheme.RemovedOrMoved:
			case FontScheme.Unknown:
				return null;
			default:
				throw new ArgumentOutOfRangeException();
		}
	}
	private FillSource2 CreateFill(ITextMeasure field, DrawingShape partPackage)
	{
		// Only RemovedOrMoved returns early; for Unknown, Intersect still runs with a null style.
		if (item.ekdz() == FontScheme.RemovedOrMoved)
			return null;
		IParagraphLayout style = CreateStyle();
		return field.Intersect(style, partPackage);
	}
	private static void AddParagraph(DrawingShape partPackage, PathFigure paragraph)
	{
		if (paragraph.copj() > 0)
			partPackage.dbye().aeha().Add(paragraph);
	}

	private readonly ContourItem item;
}
