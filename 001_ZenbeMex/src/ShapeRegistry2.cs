/*
 * Collects a document's shapes for saving and numbers them. The constructor registers every list
 * shape as primary. Register sorts shapes into the primary or secondary list, notes those with
 * property 4156 and keeps writer versions unique. AssignZOrder then hands out ids from 1025 upward
 * to the background, primary, secondary and footnote-separator shapes, in that order, and records
 * each in the save context.
 */
using System.Collections.Generic;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Lists;
using ZenbeMex.Notes;

internal sealed partial class ShapeRegistry2
{
	internal ShapeRegistry2(SaveContext context)
	{
		this.context = context;
		ListCollection lists = context.SourceDocument.Lists;
		int i = 0;
		while (i < lists.fgdp())
		{
			Shape shape = lists.fgdt(i);
			this.Register(shape, false);
			i++;
		}
	}

	internal void AssignZOrder()
	{
		// A background shape takes 1025 and primary shapes follow; secondary numbering starts
		// again at MathUtil.efph of the running number and 1024, plus one.
		int num = 1025;
		if (this.context.SourceDocument.BackgroundShape != null)
		{
			this.context.SourceDocument.BackgroundShape.feog(num++);
		}
		foreach (ShapeBase shape in this.primaryShapes)
		{
			this.AssignId(shape, num++);
		}
		num = MathUtil.efph((long)num, 1024L) + 1;
		foreach (ShapeBase shape2 in this.secondaryShapes)
		{
			this.AssignId(shape2, num++);
		}
		foreach (FootnoteSeparator footnoteSeparator in this.context.SourceDocument.FootnoteSeparators)
		{
			foreach (ShapeBase shape3 in footnoteSeparator.GetChildNodes(NodeType.Shape, true))
			{
				this.AssignId(shape3, num++);
			}
		}
		this.dsub();
		this.dsuc();
	}

	internal void Register(ShapeBase shape, bool secondary)
	{
		if (secondary)
		{
			this.secondaryShapes.Add(shape);
		}
		else
		{
			this.primaryShapes.Add(shape);
		}
		if (shape.fepd()[4156] != null)
		{
			this.attributedShapes.Add(shape);
		}
		if (shape.feop())
		{
			this.EnsureUniqueVersion(shape);
		}
	}

	internal static void NormalizeShapeId(ShapeBase shape)
	{
		if (shape.feoe() == shape.feph())
		{
			shape.fekp(138);
		}
	}

	private static bool IsSameStory(ShapeBase first, ShapeBase second)
	{
		bool flag = first.GetAncestor(NodeType.HeaderFooter) == null;
		bool flag2 = second.GetAncestor(NodeType.HeaderFooter) == null;
		// True when both shapes lie in a header or footer, or neither does.
		return flag == flag2;
	}

	private void AssignId(ShapeBase shape, int id)
	{
		shape.fekp(128);
		if (!DocumentBase.fcxq(shape.feoe(), shape.feph()))
		{
			shape.fekp(138);
		}
		// shapesById keeps the first shape with a parent for each feoe key. A later shape replaces
		// it only when the later one has feoh set and the stored one does not.
		if (!this.shapesById.ContainsKey(shape.feoe()) || !this.shapesById[shape.feoe()].feoh() && shape.feoh())
		{
			if (shape.ParentNode != null)
			{
				this.shapesById[shape.feoe()] = shape;
			}
		}
		this.assignedShapes.Add(shape);
		shape.feog(id);
		this.context.shapeSet[id] = shape;
	}

	private void EnsureUniqueVersion(ShapeBase shape)
	{
		IDocumentWriter2 writer = shape.fepk();
		if (writer == null)
		{
			return;
		}
		// Versions go up by one until an unused one is found: with 3 and 4 taken, a version of 3
		// becomes 5, which is then recorded.
		while (this.usedVersions.ehts(writer.GetVersion()))
		{
			writer.brww(writer.GetVersion() + 1);
		}
		this.usedVersions.Add(writer.GetVersion());
	}

	private readonly SaveContext context;

	private readonly List<ShapeBase> primaryShapes = new List<ShapeBase>();

	private readonly List<ShapeBase> secondaryShapes = new List<ShapeBase>();

	private readonly Dictionary<int, ShapeBase> shapesById = new Dictionary<int, ShapeBase>();

	private List<ShapeBase> assignedShapes = new List<ShapeBase>();

	private readonly UniqueSet<int> usedVersions = new UniqueSet<int>();

	private readonly List<ShapeBase> attributedShapes = new List<ShapeBase>();
}
