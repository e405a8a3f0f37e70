/*
 * Lays out a form field checkbox inside a formula; it rejects child fields by throwing and never
 * allows a break. DrawCheckBox adds a square marker to the layout, drawn from the field's checked
 * state and font colour, and records a size-by-size rectangle at the origin as its bounds.
 */
using System;
using System.Drawing;
using ZenbeMex.Fields;

internal sealed class CheckBoxShape : FormFieldBase
{
	private readonly FormField formField;

	internal CheckBoxShape(MathContext context, ZenbeMex.Math.OfficeMath officeMath, PropertyBag4 properties, FormField formField)
		: base(context, officeMath, properties, false)
	{
		this.formField = formField;
	}

	internal override void RejectChild(FormFieldBase child)
	{
		throw new NotSupportedException("FormField inside a formula is not supported.");
	}

	internal override bool AllowsBreak()
	{
		return false;
	}

	protected override void DrawCheckBox()
	{
		ColorValue color = ColorValue.azgv(formField.Font.Color);
		// Uses the field's own CheckBoxSize only when IsCheckBoxExactSize is set; otherwise the
		// size comes from bcqz().ejlg().
		float size = (float)(formField.IsCheckBoxExactSize ? formField.CheckBoxSize : bcqz().ejlg());
		PointF pointF = new PointF(0f, 0f);
		GroupShape4 element = MarkerBuilder.CreateMarker(size, pointF, formField.Checked, color);
		bcqs().bwow((LayoutNode2)element);
		bcpx(new RectangleF(new PointF(0f, 0f), new SizeF(size, size)));
		fjwz = size - bcsd().bcsc() - bcsd().bcqz().ejkv();
		if (bcrz())
		{
			MathLayoutHelper.AddSpacingBelow(this);
			MathLayoutHelper.ShiftDown(this, bcqz().ejkv());
		}
		bcpe = false;
	}
}
