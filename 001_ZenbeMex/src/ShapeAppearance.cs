/*
 * Copies a drawing shape's line settings onto this node. The line style is mapped to LineStyle5,
 * the colour is given an alpha derived from shape.fehc(), and the remaining numbers pass through
 * UnitConverter.dpsh or dpsa.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Drawing2D;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Lists;

internal sealed class ShapeAppearance : ShapeNodeBase
{
	public ShapeAppearance(ZenbeMex.Drawing.Shape shape)
	{
		// The scaled factor times 255 is truncated by the cast, so 0.5 gives 127.
		int alpha = (int)(255.0 * UnitConverter.dpsh(shape.fehc()));
		dizv(MapLineStyle(shape.fehr()));
		dizv(new ColorValue2(alpha, shape.fehd()));
		djae().cgbb(UnitConverter.dpsa(shape.fehf()));
		djaf().cgbb(UnitConverter.dpsa(shape.fehg()));
		dizv(UnitConverter.dpsh(shape.fehj()));
		dizw(UnitConverter.dpsh(shape.fehl()));
		dizx(UnitConverter.dpsh(shape.fehm()));
		dizy(UnitConverter.dpsh(shape.fehk()));
		dizz(UnitConverter.dpsh(shape.fehn()));
		djaa(UnitConverter.dpsh(shape.feho()));
		djab(UnitConverter.dpsa(shape.fehp()));
		djac(UnitConverter.dpsa(shape.fehq()));
		// Only a double line calls the colour and width setters a second time, with the values
		// from fehe, fehh and fehi.
		if (djad() == LineStyle5.Double)
		{
			dizv(new ColorValue2(alpha, shape.fehe()));
			djae().cgbb(UnitConverter.dpsa(shape.fehh()));
			djaf().cgbb(UnitConverter.dpsa(shape.fehi()));
		}
	}

	/// <summary>
	/// Styles not listed fall back to Single.
	/// </summary>
	private static LineStyle5 MapLineStyle(ChoiceSetSeven style)
	{
		switch (style)
		{
		case ChoiceSetSeven.Double:
			return LineStyle5.Double;
		case ChoiceSetSeven.Triple:
			return LineStyle5.Triple;
		case ChoiceSetSeven.Custom:
			return LineStyle5.Custom;
		case ChoiceSetSeven.Single:
			return LineStyle5.Single;
		case ChoiceSetSeven.ThickThin:
			return LineStyle5.ThickThin;
		case ChoiceSetSeven.ThinThick:
			return LineStyle5.ThinThick;
		default:
			return LineStyle5.Single;
		}
	}
}
