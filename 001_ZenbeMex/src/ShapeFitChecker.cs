/*
 * Decides whether a text frame's content fits inside its shape and caches the answer per ShapeRef
 * as 0 or 1. The check builds a shape from the frame's layout in the measurer document and lays it
 * out. It then compares the measured content height and the widest child offset with the painter's
 * size. Callers use IsCached before CachedResult and CheckFit to compute and store a fresh answer.
 */
using System;
using System.Drawing;

using ZenbeMex;
using ZenbeMex.Drawing;

internal sealed class ShapeFitChecker
{
	[ZenbeMex.XAttr.LinkAttribute]
	private readonly ContextSource context;

	private readonly SeriesIndexMap<ShapeRef> cache = new SeriesIndexMap<ShapeRef>();

	public ShapeFitChecker(ContextSource context)
	{
		this.context = context;
	}

	public bool IsCached(ShapeRef data)
	{
		return cache.ContainsKey(data);
	}

	public bool CachedResult(ShapeRef data)
	{
		// The cache stores ints, so the stored 0 or 1 is turned back into a bool here.
		return Convert.ToBoolean(cache[data]);
	}

	public bool CheckFit(ShapeRef data, TextFrameShape shape)
	{
		bool flag = Fits(shape);
		cache[data] = Convert.ToInt32(flag);
		return flag;
	}

	private bool Fits(TextFrameShape shape)
	{
		// A missing shape or layout counts as fitting, as do the missing text frame and missing
		// linked shape checked below.
		if (shape == null || shape.GetLayoutInfo() == null)
		{
			return true;
		}
		Shape shape2;
		RectangleF bounds = shape.GetLayoutInfo().GetFrame().GetBounds();
		Document targetMeasurerDoc = context.GetLayoutContext().Measurer.GetDocument(true);
		shape2 = (Shape)DocumentShapeBuilder.CreateShapeColumns(shape.GetLayoutInfo(), bounds, targetMeasurerDoc);
		shape2.SetZOrder(0);
		// The shape has to be placed in the measurer document's body before the layout collector
		// can find its linked shape.
		targetMeasurerDoc.FirstSection.Body.FirstParagraph.AppendChild(shape2);
		if (!shape2.HasTextFrame())
		{
			return true;
		}
		LinkedShape linkedShape = targetMeasurerDoc.GetLayoutCollector(true).FindLinkedShape(shape2);
		if (linkedShape == null)
		{
			return true;
		}
		ShapeRenderer6 renderer = new ShapeRenderer6(new FillSource(shape2), new IShapeOptions(), targetMeasurerDoc.WarningCallback);
		SizeHolder2 sizeHolder = new SizeHolder2(linkedShape);
		SizeF sizeF = renderer.GetPainter().GetSize(true);
		sizeHolder.SetWidth(sizeF.Width);
		sizeHolder.SetHeight(sizeF.Height);
		// Auto-grow is switched off so the content height is measured against the fixed painter
		// size rather than growing to fit.
		sizeHolder.SetAutoGrow(false);
		sizeHolder.SetTextFormat((ITextBoxFormat)shape2);
		return sizeHolder.GetContentHeight() <= sizeF.Height && MaxLineWidth(linkedShape) <= sizeF.Width;
	}

	/// <summary>
	/// Returns the largest GetCachedLeftOffset among the children of the inner story, converted by
	/// UnitConverter.ToPoints, or 0 when the story or the inner story is missing.
	/// </summary>
	public static float MaxLineWidth(LinkedShape measurablePart)
	{
		TextboxStory story = measurablePart.GetStory(false);
		if (story == null)
		{
			return 0f;
		}
		TextboxStory2 innerStory = story.GetFirstChild() as TextboxStory2;
		if (innerStory == null)
		{
			return 0f;
		}
		int num = 0;
		for (CellClone cell = innerStory.GetFirstChild(); cell != null; cell = cell.GetNext())
		{
			num = Math.Max((cell as ParagraphBox).GetCachedLeftOffset(), num);
		}
		return (float)UnitConverter.ToPoints(num);
	}
}
