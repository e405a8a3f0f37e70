/*
 * Sets up a text-frame shape's outline: a default fill, a new line format of width 6350 with flat
 * caps and single style, and then an arrowhead at the start, the end or both, according to two
 * settings flags read once in the constructor.
 */
using System;


internal sealed class ArrowLineFormatter : DocumentWriter
{
	private readonly bool hasStartArrow;
	private readonly bool hasEndArrow;

	public ArrowLineFormatter(Settings2 settings)
	{
		this.hasStartArrow = settings.IsPrimaryFlagSet();
		this.hasEndArrow = settings.IsSecondaryFlagSet();
	}

	public override void WriteNode(TextFrameShape shape)
	{
		shape.Assign((FillStyle3)new DefaultFillFormat2());
		shape.Assign(new LineFormat());
		shape.Pen().Set(6350.0);
		shape.Pen().SetEndCap(ZenbeMex.Drawing.EndCap.Flat);
		shape.Pen().Set(ZenbeMex.Drawing.ShapeLineStyle.Single);
		// Each end is handled separately, so with both flags set both blocks run, the start end
		// first.
		if (this.hasStartArrow)
		{
			shape.Pen().Set(new CopyableNode2());
			shape.Pen().GetStartArrowhead().SetArrowType(ZenbeMex.Drawing.ArrowType.Arrow);
		}

		if (this.hasEndArrow)
		{
			shape.Pen().Set(new CloneableNode2());
			shape.Pen().GetEndArrowhead().SetArrowType(ZenbeMex.Drawing.ArrowType.Arrow);
		}
	}

	
	[System.Runtime.CompilerServices.SpecialName]
	public override bool HasPendingOutput()
	{
		return true;
	}
}
