/*
 * Computes, for each shape that has a layout entry, its bounds relative to its container, its
 * anchor location and the container bounds. CreateFor collects the results through CalcShapes,
 * which skips shapes for which doc.yfr returns null. The array can therefore be shorter than the
 * input, but it keeps the input order. All fields are readonly once built.
 */
using System.Collections;

using System.Collections.Generic;

using System.Drawing;

internal sealed class ShapeLayout
{
	private ShapeLayout(ZenbeMex.Drawing.ShapeBase shape, System.Drawing.RectangleF shapeBounds, System.Drawing.PointF anchorLocation, System.Drawing.RectangleF anchoredEntityBounds)
	{
		this.m_WordBounds = shapeBounds;
		this.m_AnchorLocation = anchorLocation;
		this.m_AnchoredEntityBounds = anchoredEntityBounds;
		this.mShape = shape;
	}
	
	internal System.Drawing.RectangleF GetBounds()
	{
		return this.m_WordBounds;
	}
	
	internal System.Drawing.PointF GetOffset()
	{
		return this.m_AnchorLocation;
	}
	
	internal System.Drawing.RectangleF GetShapeBounds()
	{
		return this.m_AnchoredEntityBounds;
	}
	
	internal ZenbeMex.Drawing.ShapeBase GetShape()
	{
		return mShape;
	}
	
	internal static ShapeLayout[] CreateFor(ZenbeMex.Document doc, IEnumerable<ZenbeMex.Drawing.ShapeBase> shapes)
	{
		List<ShapeLayout> shapeInfos = new List<ShapeLayout>();
		CalcShapes(shapeInfos, doc.fdcv(), shapes);
		return shapeInfos.ToArray();
	}
	
	private static void CalcShapes(List<ShapeLayout> shapeInfos, SaveContext doc, IEnumerable<ZenbeMex.Drawing.ShapeBase> shapes)
	{
		foreach (ZenbeMex.Drawing.ShapeBase shape in shapes)
		{
			ShapeLayout shapeInfo;
			TextboxNode collection = doc.yfr(shape);
			if (collection != null)
			{
				// The container is fary().dnfy() when fary() exists, and otherwise the entity's
				// own line.
				ParagraphContext container = collection.fary() != null ? collection.fary().dnfy() : collection.GetLine();
				// Get container location and shape current surrounding text wrapping location
				System.Drawing.Point containerPos = container.GetPagePosition();
				System.Drawing.Point surroundPos = collection.GetLocation();
				LayoutEntity grandContainer = collection.Parent();
				int xIndentShift = CalcContainerIndent(grandContainer);
				// Moves the position into container coordinates. The nested indent comes off X and
				// the container's page Y comes off Y, and outside table cells the page left margin
				// is also removed.
				surroundPos.Offset(-xIndentShift, -containerPos.Y);
				if (!(container.Parent() is CellNode))
				{
					int indent = collection.AsPage().LeftMargin;
					surroundPos.Offset(-indent, 0);
				}
				// Calculate shape bounds relative to the container entity
				System.Drawing.RectangleF shapeBounds = UnitConverter4.dorp(new System.Drawing.Rectangle(surroundPos, collection.SizeOf()));
				// Get current wrapping/alignment offset to get layouted wrapping/alignment bounds
				taf wrapping = LinkTarget.bpxh(collection);
				// The difference between the two wrapping points moves the bounds to their wrapped
				// place. For example, ecya() at (30,10) and ecxz() at (20,10) shift them by
				// (10,0).
				float dx = wrapping.ecya().X - wrapping.ecxz().X;
				float dy = wrapping.ecya().Y - wrapping.ecxz().Y;
				shapeBounds.Offset(dx, dy);
				// Create the new shape info
				shapeInfo = new ShapeLayout(shape, shapeBounds,
					UnitConverter4.dorp(collection.Parent().Location()), UnitConverter4.dorp(new System.Drawing.Rectangle(containerPos, container.SizeOf())));
				shapeInfos.Add(shapeInfo);
			}
		}
	}
	
	private static int CalcContainerIndent(LayoutEntity entity)
	{
		// Recursion stops at the top or at a table cell, and each level subtracts its parent's
		// result. Page X values 100, 80 and 50 from inner to outer give 100 - (80 - 50) = 70.
		if (entity.Parent() == null || entity.Parent() is CellNode)
			return entity.GetPagePosition().X;
		return entity.GetPagePosition().X - CalcContainerIndent(entity.Parent());
	}
	
	private readonly System.Drawing.RectangleF m_WordBounds;
	private readonly System.Drawing.PointF m_AnchorLocation;
	private readonly System.Drawing.RectangleF m_AnchoredEntityBounds;
	private readonly ZenbeMex.Drawing.ShapeBase mShape;
}
