/*
 * Turns an EMF+ pen record into a PenStyle2. When the record has a brush object, the pen uses that
 * brush and the record's width, and any optional data then sets its dash, alignment, caps, join
 * and related settings. A record without a brush gets a plain pen of ArgbColor.Color00000000.
 */
using System.Drawing.Drawing2D;
using SelneNo.FileFormats.Emf.EmfPlus.Consts;
using SelneNo.FileFormats.Emf.EmfPlus.Objects;

[SingleUse]
internal static class EmfPenFactory
{
	[SingleUse]
	public static PenStyle2 CreatePen(EmfPlusPen emfPen)
	{
		PenStyle2 pen;
		if (emfPen.BrushObject != null)
		{
			pen = new PenStyle2(EmfPlusBrushFactory.CreateBrush(emfPen.BrushObject), emfPen.PenData.PenWidth);
			if (emfPen.PenData.OptionalData != null)
			{
				EmfPlusPenOptionalData optionalData = emfPen.PenData.OptionalData;
				ApplyDashStyle(pen, optionalData);
				// The alignment and the cap, join and dash-cap values below are cast by number, so
				// each EMF+ value becomes the target enum member with the same number.
				pen.SetAlignment((Aspose.Drawing.DrPenAlignment)optionalData.PenAlignment);
				// A dash pattern is applied only when it has at least two entries; an empty or
				// one-value array leaves the pattern unset.
				if (optionalData.DashedLineData != null && optionalData.DashedLineData.DashedLineData != null && optionalData.DashedLineData.DashedLineData.Length > 1)
				{
					pen.SetDashPattern(optionalData.DashedLineData.DashedLineData);
				}
				if (optionalData.CompoundLineData != null)
				{
					pen.SetCompoundArray(optionalData.CompoundLineData.CompoundLineData);
				}
				pen.SetDashOffset(optionalData.DashOffset);
				pen.SetMiterLimit(optionalData.MiterLimit);
				pen.SetDashCap((DashCap)optionalData.DashedLineCapType);
				pen.SetStartCap((LineCap)optionalData.StartCap);
				pen.SetEndCap((LineCap)optionalData.EndCap);
				pen.SetLineJoin((LineJoin)optionalData.Join);
			}
		}
		else
		{
			pen = new PenStyle2(ArgbColor.Color00000000);
		}
		return pen;
	}

	/// <summary>
	/// The default is Solid, set before the switch, so any line style other than the five listed
	/// gives a solid pen.
	/// </summary>
	private static void ApplyDashStyle(PenStyle2 pen, EmfPlusPenOptionalData optionalData)
	{
		DashStyle dashStyle = DashStyle.Solid;
		switch (optionalData.LineStyle)
		{
		case EmfPlusLineStyle.LineStyleSolid:
			dashStyle = DashStyle.Solid;
			break;
		case EmfPlusLineStyle.LineStyleDash:
			dashStyle = DashStyle.Dash;
			break;
		case EmfPlusLineStyle.LineStyleDot:
			dashStyle = DashStyle.Dot;
			break;
		case EmfPlusLineStyle.LineStyleDashDot:
			dashStyle = DashStyle.DashDot;
			break;
		case EmfPlusLineStyle.LineStyleDashDotDot:
			dashStyle = DashStyle.DashDotDot;
			break;
		}
		pen.SetDashStyle(dashStyle);
	}
}
