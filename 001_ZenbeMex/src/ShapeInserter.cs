/*
 * Inserts new DML shapes at a DocumentBuilder's position. Both entry points go through
 * CreateAndInsertShape: it validates the type, builds the shape, records size, parent and flags in
 * a ShapeContext2, and inserts the node. LayoutShape then runs a LayoutWriter over that context.
 * The positioned variant also sets position, a wrap polygon and four numbered properties between
 * insertion and layout.
 */
using System;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Tables;
internal sealed class ShapeInserter
{
	internal static global::ZenbeMex.Drawing.Shape InsertFloatingShape(global::ZenbeMex.DocumentBuilder builder, global::ZenbeMex.Drawing.ShapeType shapeType, double width, double height, global::ZenbeMex.Drawing.WrapType wrapType)
	{
		ShapeContext2 context = CreateAndInsertShape(builder, shapeType, width, height, wrapType);
		LayoutShape(context);
		// Returns the shape stored in the context during creation.
		return context.dwam();
	}

	internal static global::ZenbeMex.Drawing.Shape InsertPositionedShape(global::ZenbeMex.DocumentBuilder builder, global::ZenbeMex.Drawing.ShapeType shapeType, global::ZenbeMex.Drawing.RelativeHorizontalPosition horizontalPosition, double left, global::ZenbeMex.Drawing.RelativeVerticalPosition verticalPosition, double top, double width, double height, global::ZenbeMex.Drawing.WrapType wrapType)
	{
		ShapeContext2 context = CreateAndInsertShape(builder, shapeType, width, height, wrapType);
		// Position is set after insertion and before layout, so the layout pass sees it.
		context.dwam().Top = top;
		context.dwam().Left = left;
		context.dwam().RelativeVerticalPosition = verticalPosition;
		context.dwam().RelativeHorizontalPosition = horizontalPosition;
		// Reads the wrap type stored in the context, so it must follow CreateAndInsertShape.
		ApplyWrapPolygon(context);
		context.dwam().feri(900, 114300);
		context.dwam().feri(902, 114300);
		context.dwam().feri(901, 0);
		context.dwam().feri(903, 0);
		LayoutShape(context);
		return context.dwam();
	}

	internal static bool IsWrappable(global::ZenbeMex.Drawing.Shape shape)
	{
		if (!shape.fewj() && shape.ShapeType != ShapeType.Balloon)
		{
			return false;
		}
		global::ZenbeMex.Drawing.ShapeType shapeType = shape.ShapeType;
		// The unsigned subtraction keeps only types 77 through 83 in range: type 80 gives 3 and is
		// excluded, while type 76 wraps to a huge value and passes.
		if ((uint)(shapeType - 77) <= 6u)
		{
			return false;
		}
		return true;
	}

	internal static bool IsLinkable(global::ZenbeMex.Drawing.Shape shape)
	{
		// Lines are linkable without the fewk() check.
		if (shape.ShapeType == ShapeType.Line)
		{
			return true;
		}
		if (!shape.fewk())
		{
			return false;
		}
		global::ZenbeMex.Drawing.ShapeType shapeType = shape.ShapeType;
		if (shapeType == ShapeType.FlowChartConnector || shapeType == ShapeType.FlowChartOffpageConnector)
		{
			return false;
		}
		return true;
	}

	private static ShapeContext2 CreateAndInsertShape(global::ZenbeMex.DocumentBuilder builder, global::ZenbeMex.Drawing.ShapeType shapeType, double width, double height, global::ZenbeMex.Drawing.WrapType wrapType)
	{
		global::ZenbeMex.Drawing.Shape shape = CreateShape(builder, shapeType, wrapType);
		ShapeContext2 context = new ShapeContext2();
		// This is the same fdgu() flag that CreateShape uses to require a group parent.
		context.dwao(builder.fdgu());
		ApplyParentShapeInfo(builder, context);
		context.dwaw(shapeType);
		context.dwam(shape);
		context.dwam(width);
		context.dwan(height);
		// These reads depend on the shape already being stored on the line above.
		context.dwam(IsLinkable(context.dwam()));
		context.dwap(IsWrappable(context.dwam()));
		context.dwam(wrapType);
		// The value set here is present only while InsertNode runs and is reset to null right
		// after.
		shape.fett(LayoutWriter.cdbt(context));
		builder.InsertNode(shape);
		shape.fett(null);
		return context;
	}

	private static global::ZenbeMex.Drawing.Shape CreateShape(global::ZenbeMex.DocumentBuilder builder, global::ZenbeMex.Drawing.ShapeType shapeType, global::ZenbeMex.Drawing.WrapType wrapType)
	{
		if (!global::ZenbeMex.Drawing.ShapeBase.feri(shapeType))
		{
			// Rejections come in order: unsupported type, Group, types flagged by erpw, and Image.
			// The group-parent checks follow.
			throw new NotSupportedException(StringTable.cgza(1247251100));
		}
		if (ShapeType.Group == shapeType)
		{
			throw new NotSupportedException(StringTable.cgza(1247251051));
		}
		if (ShapeTypeChecker.erpw(shapeType, true))
		{
			throw new NotSupportedException(StringTable.cgza(1247250989));
		}
		if (shapeType == ShapeType.Image)
		{
			throw new NotSupportedException(StringTable.cgza(1247250931));
		}
		if (builder.fdgu())
		{
			// When fdgu() holds, the current node's parent is cast straight to GroupShape.
			global::ZenbeMex.Drawing.GroupShape group = (global::ZenbeMex.Drawing.GroupShape)builder.CurrentNode.ParentNode;
			if (group.fexa() == null)
			{
				throw new NotSupportedException(StringTable.cgza(1247250862));
			}
			if (group.fexa().agyi() == Counter.CaptionText)
			{
				throw new NotSupportedException(StringTable.cgza(1247250808));
			}
		}
		global::ZenbeMex.Document document = builder.Document.fhfv();
		if (document != null)
		{
			// The CompatibilityFixer is created only the first time, and cetk runs on every
			// insertion.
			if (document.fdcp() == null)
			{
				document.fdbr(new CompatibilityFixer());
			}
			document.fdcp().cetk();
		}
		global::ZenbeMex.Drawing.Shape shape = new global::ZenbeMex.Drawing.Shape(builder.Document, ShapeMarkupLanguage.Dml) { WrapType = wrapType };
		shape.fett(shapeType);
		shape.fevc(builder.Document.fdew());
		return shape;
	}

	private static void ApplyParentShapeInfo(global::ZenbeMex.DocumentBuilder builder, ShapeContext2 context)
	{
		// At the end of a paragraph the parent is not examined, and nothing is recorded.
		if (builder.IsAtEndOfParagraph ? false : ((Node)builder.CurrentNode.ParentNode).NodeType == NodeType.Shape)
		{
			global::ZenbeMex.Drawing.Shape parentShape = (global::ZenbeMex.Drawing.Shape)builder.CurrentNode.ParentNode;
			if (parentShape.fexa() != null)
			{
				Counter kind = parentShape.fexa().agyi();
				// The parent's size is recorded only when its fexa() is non-null.
				context.dwan(kind == Counter.ContentsKeyboard || kind == Counter.DrawAspect);
				context.dwam((float)parentShape.Width);
				context.dwan((float)parentShape.Height);
			}
		}
	}

	private static void LayoutShape(ShapeContext2 context)
	{
		LayoutWriter writer = new LayoutWriter(context);
		writer.cdbt();
	}

	private static void ApplyWrapPolygon(ShapeContext2 context)
	{
		// Only Through and Tight wrapping gets a polygon; all other wrap types return without one.
		if (context.dwau() != global::ZenbeMex.Drawing.WrapType.Through && context.dwau() != global::ZenbeMex.Drawing.WrapType.Tight)
		{
			return;
		}
		global::ZenbeMex.Drawing.Shape shape = context.dwam();
		// The type is read back from property 4155 of the shape, not from the context.
		global::ZenbeMex.Drawing.ShapeType shapeType = (global::ZenbeMex.Drawing.ShapeType)shape.fevz()[4155];
		PairRecord[] polygon;
		// The first predicate that matches picks the polygon, and aztq is the fallback.
		if (ShapeContext2.dwao(shapeType))
		{
			polygon = WrapPolygonFactory.aztp(context.dwaq(), context.dwar());
		}
		else if (ShapeContext2.dwan(shapeType))
		{
			polygon = WrapPolygonFactory.aztp();
		}
		else if (ShapeContext2.dwam(context.dwav()))
		{
			polygon = WrapPolygonFactory.aztp(shape, shapeType, context.dwaq(), context.dwar());
		}
		else
		{
			polygon = WrapPolygonFactory.aztq();
		}
		shape.feri(899, polygon);
	}
}
