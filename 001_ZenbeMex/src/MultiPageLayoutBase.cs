/*
 * Merges one or more layout items into one item. Each item goes into its own group holding a
 * page-coloured background, the item and an optional border, and the group is translated by the
 * current offset. The result is sized to the largest extent reached plus half the border width,
 * with an optional overall background placed first. A single item with no border is returned
 * unchanged. OnPageSized lets subclasses react to each page's size after its group is translated
 * and before its border is added.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using ZenbeMex.Saving;

internal abstract class MultiPageLayoutBase
{
	/// <summary>
	/// Fixed at construction from the item count, so it shows whether there was more than one item
	/// when the object was built.
	/// </summary>
	private readonly bool multipleItems;

	protected float offsetX;

	protected float offsetY;

	protected float maxWidth;

	protected float maxHeight;

	protected int pageIndex;

	protected readonly MultiPageLayout layoutSettings;

	private readonly ColorValue pageColor;

	protected readonly IReadOnlyCollection<LayoutItem2> items;

	protected MultiPageLayoutBase(MultiPageLayout layoutSettings, ColorValue pageColor, IReadOnlyCollection<LayoutItem2> items)
	{
		// Runs before any field is set, so a null or empty collection throws before the count
		// below is read.
		ValidateItems(items);
		ArgumentGuard.NotNull(pageColor, StringTable.Get(1247795694));
		ArgumentGuard.NotNull(layoutSettings, StringTable.Get(1246944179));
		this.items = items;
		this.pageColor = pageColor;
		this.layoutSettings = layoutSettings;
		multipleItems = this.items.Count > 1;
	}

	/// <summary>
	/// Clears the parent of the border (the last child, after background and content) of each
	/// GroupShape4 directly under the item; the item's other children are left as they are.
	/// </summary>
	internal static void RemoveBorders(LayoutItem2 item)
	{
		for (int i = 0; i < item.ChildCount(); i++)
		{
			GroupShape4 group = item[i] as GroupShape4;
			if (group != null)
			{
				int last = group.ChildCount() - 1;
				if (last >= 2)
				{
					group[last].SetParentNode((CompositeNode4)null);
				}
			}
		}
	}

	/// <summary>
	/// Example: a border width of 4 gives halfBorder 2. A single 100×50 item pushes the extent to
	/// 102×52, and the result is 104×54.
	/// </summary>
	internal LayoutItem2 BuildLayout()
	{
		if (UsesSingleItem())
		{
			// Returns the first item as is, without a group, background or border.
			return GetFirstItem(items);
		}
		// The offset and extent fields are reset here, so each build starts fresh.
		List<LayoutNode2> nodes = new List<LayoutNode2>();
		float halfBorder = layoutSettings.BorderWidth / 2f;
		offsetX = halfBorder;
		offsetY = halfBorder;
		maxWidth = 0f;
		maxHeight = 0f;
		pageIndex = 0;
		foreach (LayoutItem2 item in items)
		{
			AddPage(nodes, item);
		}
		SizeF size = new SizeF(maxWidth + halfBorder, maxHeight + halfBorder);
		// When the back colour is not ColorValue.Empty, the full-size rectangle is inserted at
		// index 0, ahead of every page group.
		AddBackground(layoutSettings, nodes, size);
		LayoutItem2 result = new LayoutItem2(size.Width, size.Height);
		result.AppendChildren(nodes);
		return result;
	}

	private static void AddBackground(MultiPageLayout settings, List<LayoutNode2> nodes, SizeF size)
	{
		if (settings.GetBackColor() != ColorValue.Empty)
		{
			DrawingShape background = DrawingShape.CreateRectangle(new RectangleF(0f, 0f, size.Width, size.Height));
			background.SetStroke(new ShadingEffect(settings.GetBackColor()));
			nodes.Insert(0, background);
		}
	}

	private void AddPage(List<LayoutNode2> nodes, LayoutItem2 item)
	{
		// The bounds start at the origin because the whole group is translated afterwards.
		RectangleF bounds = new RectangleF(0f, 0f, item.GetWidth(), item.GetHeight());
		// The extent is measured with the offset in place before OnPageSized runs for this item.
		UpdateExtent(offsetX + item.GetWidth(), offsetY + item.GetHeight());
		GroupShape4 group = new GroupShape4(null);
		// Children are added as background, item and then border; with a border there are three,
		// and RemoveBorders depends on the border being last.
		AddPageBackground(bounds, group);
		group.AppendChild(item);
		group.Transform(new AffineMatrix(1f, 0f, 0f, 1f, offsetX, offsetY));
		OnPageSized(item.GetSize());
		AddPageBorder(layoutSettings, bounds, group);
		nodes.Add(group);
	}

	private void AddPageBackground(RectangleF bounds, GroupShape4 group)
	{
		DrawingShape background = DrawingShape.CreateRectangle(bounds);
		background.SetStroke(new ShadingEffect(pageColor));
		group.AppendChild(background);
	}

	private static void AddPageBorder(MultiPageLayout settings, RectangleF bounds, GroupShape4 group)
	{
		if (settings.HasBorder())
		{
			StrokeStyle stroke = new StrokeStyle(settings.GetBorderColor(), settings.BorderWidth);
			DrawingShape border = DrawingShape.CreateRectangle(bounds, stroke);
			group.AppendChild(border);
		}
	}

	internal bool UsesSingleItem()
	{
		// True only for exactly one item and no border; a bordered single item still goes through
		// the full build.
		return !HasMultipleItems() && !layoutSettings.HasBorder();
	}

	protected bool HasMultipleItems()
	{
		return multipleItems;
	}

	protected virtual void OnPageSized(SizeF size)
	{
	}

	/// <summary>
	/// The collection has already been checked as non-empty, so MoveNext succeeds and Current is
	/// the first item.
	/// </summary>
	protected static LayoutItem2 GetFirstItem(IReadOnlyCollection<LayoutItem2> items)
	{
		ValidateItems(items);
		IEnumerator<LayoutItem2> enumerator = items.GetEnumerator();
		enumerator.Reset();
		enumerator.MoveNext();
		return enumerator.Current;
	}

	private static void ValidateItems(IReadOnlyCollection<LayoutItem2> items)
	{
		if (items == null)
		{
			throw new ArgumentNullException(StringTable.Get(1247795677));
		}
		if (items.Count == 0)
		{
			throw new ArgumentException(StringTable.Get(1247795658), StringTable.Get(1247795639));
		}
	}

	/// <summary>
	/// Keeps a running maximum, so the extent only grows during one build.
	/// </summary>
	private void UpdateExtent(float width, float height)
	{
		if (width > maxWidth)
		{
			maxWidth = width;
		}
		if (height > maxHeight)
		{
			maxHeight = height;
		}
	}
}
