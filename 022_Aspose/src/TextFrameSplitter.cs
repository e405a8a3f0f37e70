/*
 * Places a layout item into a container when it fits, and otherwise splits it at the free height.
 * The first two parts are spliced into the page cursor queue right after its head item.
 * SetLayoutContext must be called before a split.
 */
using System.Collections.Generic;
using System.Drawing;

internal sealed class TextFrameSplitter
{
	private PageLayoutBuilder layoutContext;

	public TextFrameSplitter()
	{
	}

	protected PageLayoutBuilder GetLayoutContext()
	{
		return layoutContext;
	}

	public void SetLayoutContext(PageLayoutBuilder context)
	{
		layoutContext = context;
	}

	public bool TrySplitBlock(SizedCollection container, LayoutElementBase item)
	{
		if (item is EmptyBase)
		{
			return false;
		}
		LayoutElement element = (LayoutElement)item;
		// Example: container height 100 and CloneBlock 60 leave 40, so an item of height 30 is
		// placed at the content height, while one of 40 or more is split at 40.
		if (((LayoutBlock)container).CloneBlock() < ((LayoutElement)container).Children().Height)
		{
			SizeF size = ((LayoutElement)container).Children();
			float freeHeight = size.Height - ((LayoutBlock)container).CloneBlock();
			if (freeHeight > element.Children().Height)
			{
				float top = container.GetContentHeight();
				element.MoveToY(top);
				((NodeCollectionBase)container).Add(element);
				return true;
			}
			return SplitAtHeight(element, freeHeight);
		}
		return false;
	}

	protected bool SplitAtHeight(LayoutElement element, float height)
	{
		PathBuilderBase splitter = CreateSplitter(element);
		LayoutElement[] parts = splitter.BuildPoints(height, element);
		if (parts.Length > 1)
		{
			RelinkSplitParts(parts);
			return true;
		}
		return false;
	}

	protected void RelinkSplitParts(LayoutElement[] parts)
	{
		List<LayoutElementBase> items = new List<LayoutElementBase>();
		// Queue [A, B, C] with parts [P0, P1] becomes [A, P0, P1, B, C]; any parts after the
		// second are not queued.
		items.Add(GetLayoutContext().GetPageCursor().Dequeue());
		items.Add((LayoutElementBase)parts[0]);
		items.Add((LayoutElementBase)parts[1]);
		while (!GetLayoutContext().GetPageCursor().IsEmpty())
		{
			items.Add(GetLayoutContext().GetPageCursor().Dequeue());
		}
		foreach (LayoutElementBase item in items)
		{
			GetLayoutContext().GetPageCursor().Enqueue(item);
		}
	}

	public PathBuilderBase CreateSplitter(LayoutElement element)
	{
		// The first matching type wins; anything else gets SingleNodeProvider.
		if (element is ScaledContainer)
		{
			return new PathSplitter3(this);
		}
		if (element is StackLayout)
		{
			return new PathSplitter2(this);
		}
		if (element is DerivedStyleNode)
		{
			return new PathSplitter(this);
		}
		return new SingleNodeProvider(this);
	}
}
