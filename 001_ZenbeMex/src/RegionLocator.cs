/*
 * Picks a color for an item's region from a set of shapes. The region is the item's edma()
 * rectangle when present and non-empty, and beqo() otherwise. An empty region gives the default
 * color; otherwise the shapes are filtered by aspa, and the first one passing aspb supplies
 * beqp(), or null if none does.
 */
using System;
using System.Drawing;
using System.Linq;


internal sealed partial class RegionLocator : IConsumer<Pair3<PrintSession, ResultValue>>
{
	public RegionLocator()
	{
	}

	private static readonly ColorValue2 DefaultColor = ColorValue2.dibu;

	private static ColorValue2 FindShapeColor(Element2[] shapes, Item2 item)
	{
		RegionContext context = new RegionContext();
		context.Item = item;
		RectangleF bounds;
		if (!context.Item.edma().HasValue || context.Item.edma().Value.IsEmpty)
		{
			bounds = context.Item.beqo();
		}
		else
		{
			bounds = context.Item.edma().Value;
		}
		context.Bounds = bounds;
		if (context.Bounds.IsEmpty)
		{
			return DefaultColor;
		}
		return shapes.Where(new Func<Element2, bool>(context.aspa)).FirstOrDefault(new Func<Element2, bool>(context.aspb))?.beqp();
	}

	private sealed partial class RegionContext
	{
		public Item2 Item;

		public RectangleF Bounds;
	}
}
