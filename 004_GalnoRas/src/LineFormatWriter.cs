/*
 * Turns an Aspose.Slides effective line format into declarations on a DeclarationBlock. A solid
 * line fill becomes a Border2 built from the dash style, the width in points and the fill's ARGB
 * color, and no other fill type adds a border. A centered line alignment also adds a centered
 * FlexPosition declaration.
 */
using System;
using Aspose.Slides;
using GalnoRas.Viewer.Drawing;
using GalnoRas.Viewer.HtmlCss.Css.DataTypes.FlexPositions;

internal static class LineFormatWriter
{
	internal static void AppendLineFormat(ILineFormatEffectiveData lineFormat, DeclarationBlock declaration)
	{
		if (lineFormat == null)
		{
			throw new ArgumentNullException("lineFormat", "Internal error - Input element image stream cannot be NULL");
		}
		if (declaration == null)
		{
			throw new ArgumentNullException("declaration", "Internal error - Input element image stream cannot be NULL");
		}
		// Only FillType.Solid produces a border. For any other fill type the line's width and dash
		// style are ignored.
		switch (lineFormat.FillFormat.FillType)
		{
		case FillType.NotDefined:
		case FillType.NoFill:
		case FillType.Gradient:
		case FillType.Pattern:
		case FillType.Picture:
		case FillType.Group:
			break;
		case FillType.Solid:
			{
				Argb32Color color = Argb32Color.FromRgba(lineFormat.FillFormat.SolidFillColor.R, lineFormat.FillFormat.SolidFillColor.G, lineFormat.FillFormat.SolidFillColor.B, lineFormat.FillFormat.SolidFillColor.A);
				declaration.SetDeclaration(new Border2(ToBorderStyle(lineFormat.DashStyle), BorderWidth3.FromArray(CssLength2.aasg(lineFormat.Width, CssLength2.Unit.Pt)), ColorConverter2.uhc(color)));
				break;
			}
		}
		if (lineFormat.Alignment == LineAlignment.Center)
		{
			declaration.SetDeclaration(new CssPropertyValue<FlexPosition>(FlexPosition.FromOverflowAndPosition(OverflowPosition.None, ContentPosition.Center), false));
		}
	}

	/// <summary>
	/// Dash maps to BorderStyle4.avoi and Dot maps to Dotted. Solid and every other dash style map
	/// to Solid.
	/// </summary>
	private static BorderStyle2 ToBorderStyle(LineDashStyle dashStyle)
	{
		switch (dashStyle)
		{
		case LineDashStyle.Dash:
			return BorderStyle2.FromValue(BorderStyle4.avoi);
		case LineDashStyle.Solid:
			return BorderStyle2.FromValue(BorderStyle4.Solid);
		case LineDashStyle.Dot:
			return BorderStyle2.FromValue(BorderStyle4.Dotted);
		default:
			return BorderStyle2.FromValue(BorderStyle4.Solid);
		}
	}
}
