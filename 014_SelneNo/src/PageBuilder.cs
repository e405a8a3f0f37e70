/*
 * Lays out text, spacer and table elements into pages. The constructor creates the operation
 * queue, page layout, shape factory and node builder, hands each of them this builder, and
 * registers the builder with the content splitter. Each Add method has the shape factory create an
 * element, places it at the layout origin offset by the margins, and enqueues it. BuildPages then
 * drains the queue one clip region at a time into pages.
 */
using System;
using System.Collections.Generic;

internal sealed class PageBuilder
{
	private readonly OperationQueue operations;

	private ShapeFactory layoutEngine;

	private readonly TextMeasurer resources;

	private readonly SizedPageCollection layout;

	private readonly ContentSplitter document;

	private RenderNodeBuilder painter;

	public PageBuilder(TextFont A_1, ArgbColor A_2, ContentSplitter A_3, TextMeasurer A_4, System.Drawing.SizeF A_5, FloatQuad2 A_6)
	{
		operations = new OperationQueue(this);
		document = A_3;
		document.SetContainer(this);
		resources = A_4;
		layout = new SizedPageCollection(A_5, A_6, this);
		layoutEngine = new ShapeFactory(A_1, A_2, this);
		painter = new RenderNodeBuilder(this);
	}

	public void SetLayoutEngine(ShapeFactory A_1)
	{
		layoutEngine = A_1;
	}

	public ShapeFactory GetLayoutEngine()
	{
		// SetLayoutEngine can store null. Every Add method goes through this check, so each one
		// then throws ArgumentNullException.
		if (layoutEngine == null)
		{
			throw new ArgumentNullException(StringTable.GetString(1522889813), StringTable.GetString(1522889798));
		}
		return layoutEngine;
	}

	public ContentSplitter GetDocument()
	{
		return document;
	}

	public TextMeasurer GetResources()
	{
		return resources;
	}

	public RenderNodeBuilder GetPainter()
	{
		return painter;
	}

	public OperationQueue GetPageCursor()
	{
		return operations;
	}

	public Aspose.Rendering.GarmenixPage[] BuildPages()
	{
		List<Aspose.Rendering.GarmenixPage> list = new List<Aspose.Rendering.GarmenixPage>();
		SizedPageCollection page;
		// The loop ends when NextClipRegion returns null, and each non-null result becomes one
		// page.
		while ((page = operations.NextClipRegion()) != null)
		{
			// Every page takes the layout's width and height, not a size from the clip region.
			System.Drawing.SizeF sizeF = layout.GetSize();
			float width = sizeF.Width;
			sizeF = layout.GetSize();
			Aspose.Rendering.GarmenixPage garmenixPage = new Aspose.Rendering.GarmenixPage(width, sizeF.Height);
			garmenixPage.dpqa(page.BuildNodes());
			list.Add(garmenixPage);
		}
		return list.ToArray();
	}

	public ScaledContainer AddText(FloatQuad2 A_1)
	{
		ScaledContainer element = GetLayoutEngine().CreateOffsetElement(A_1, layout);
		PositionElement(element, layout);
		operations.Enqueue(element);
		return element;
	}

	public ImageBlock AddSpacer(int A_1, FloatQuad2 A_2)
	{
		ImageBlock block = GetLayoutEngine().CreateIndexedElement(A_1, A_2, layout);
		PositionElement(block, layout);
		operations.Enqueue(block);
		return block;
	}

	public ImageBlock AddTable(string[][] A_1, FloatQuad2 A_2, FloatQuad2 A_3)
	{
		if (A_1.Length == 0)
		{
			throw new ArgumentOutOfRangeException(StringTable.GetString(1522889791));
		}
		// The column count comes from the first row only, and later rows add one text run per cell
		// they hold. For example, [["a","b"],["c"]] makes a 2-column table whose second row has
		// one run.
		int num = A_1[0].Length;
		if (num == 0)
		{
			throw new ArgumentOutOfRangeException(StringTable.GetString(1522889744));
		}
		ImageBlock table = GetLayoutEngine().CreateIndexedElement(num, A_2, layout);
		PositionElement(table, layout);
		for (int i = 0; i < A_1.Length; i++)
		{
			PositionedTextElement row = table.admp();
			for (int j = 0; j < A_1[i].Length; j++)
			{
				row.BuildSnapshot().CreateTextRun(0f, A_3).butg(A_1[i][j]);
			}
		}
		operations.Enqueue(table);
		return table;
	}

	public SizedPageCollection CloneLayout()
	{
		return (SizedPageCollection)((ICloneable)layout).Clone();
	}

	private void PositionElement(LayoutBox A_1, SizedPageCollection A_2)
	{
		// The position is the layout field's location, with the margins' second value added to X
		// and the first value added to Y. So every element starts at the same point.
		System.Drawing.PointF pointF = new System.Drawing.PointF(layout.GetLocation().X + layout.GetMargins().GetSecondValue(), layout.GetLocation().Y + layout.GetMargins().GetFirstValue());
		A_1.SetLocation(pointF);
	}

	public void AddPageBreak()
	{
		// A page break is queued as an empty element from the shape factory.
		operations.Enqueue(GetLayoutEngine().CreateEmptyElement());
	}

	public void SetTextStyle(ArgbColor A_1)
	{
		layoutEngine.SetStyleSource(A_1);
	}

	public void SetParagraphStyle(TextFont A_1)
	{
		layoutEngine.SetCanvasContext(A_1);
	}
}
