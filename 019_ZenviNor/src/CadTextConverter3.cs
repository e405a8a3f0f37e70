/*
 * Builds TextStyle4 text objects for rendering from four CAD entity kinds: multiline text,
 * multileaders, feature-control tolerances and single-line text. Each public builder takes the
 * entity's string, decoding it with the drawing's encoding for all kinds except single-line text.
 * It then makes one RenderSettings12 template with font, height and width factor through
 * CreateSettings and splits the string into fragments with MTextPlainConverter.ParseFragments.
 * Finally it wraps the fragments in a TextStyle4 through a CreateTextStyle overload that sets
 * position, height, angle and spacing. Angles in degrees come from GetDirectionAngle, or for
 * multiline text from GetMTextAngle.
 */
using System;
using System.Collections.Generic;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadTables;

internal sealed class CadTextConverter3
{
	public TextStyle4 BuildMText(CadRenderer renderer, CadMText mText, bool flag)
	{
		// The caller's flag goes straight to the decoder; the other builders pass false.
		string result = MTextPlainConverter.DecodeText(mText.FullText, renderer.GetEldeTix().SpecifiedEncoding, flag);
		RenderSettings12 settings = CreateSettings(renderer, result, mText.FullText, mText.InitialTextHeight, mText.TextStyleName);
		List<RenderSettings12> fragments = MTextPlainConverter.ParseFragments(result, settings, true);
		return CreateTextStyle(fragments, mText, result);
	}

	public TextStyle4 BuildMLeader(CadRenderer renderer, CadMLeader leader, Cad3DPoint position)
	{
		string result = MTextPlainConverter.DecodeText(leader.ContextData.DefaultText, renderer.GetEldeTix().SpecifiedEncoding, false);
		// The style is looked up by its ID alone, so a leader whose ID matches no style passes a
		// null style name on to font resolution.
		CadStyleTableObject style = TextGeometryHelper.FindStyle(renderer.GetEldeTix(), null, leader.ContextData.TextStyleID);
		string text = ((style != null) ? style.StyleName : null);
		RenderSettings12 settings = CreateSettings(renderer, result, leader.ContextData.DefaultText, leader.ContextData.TextHeight, text);
		List<RenderSettings12> fragments = MTextPlainConverter.ParseFragments(result, settings, true);
		return CreateTextStyle(fragments, leader, position);
	}

	public TextStyle4 BuildTolerance(CadRenderer renderer, CadTolerance tolerance, TransformEntry entry, Cad3DPoint position)
	{
		// Both "{}" and "%%v" are replaced with the same resource string before decoding, so
		// either form in the tolerance string ends up as one piece of text.
		string result = MTextPlainConverter.DecodeText(tolerance.ToleranceString.Replace("{}", ResourceStrings2.GetString(-923305797)).Replace("%%v", ResourceStrings2.GetString(-923305797)), renderer.GetEldeTix().SpecifiedEncoding, false);
		// The base text height is the Dimtxt of the tolerance's dimension style, looked up by
		// name.
		double dimtxt = renderer.GetEldeTix().DimensionStyles[tolerance.DimensionStyleName].Dimtxt;
		CadXdata data = tolerance.XdataContainer.GetData("AcDbFcf");
		ArgbColor3 textColor = null;
		if (data != null)
		{
			for (int i = 0; i < data.DataList.Count; i++)
			{
				CadCodeValue cadCodeValue = data.DataList[i];
				// An xdata entry with code 1070 and value 41 marks the next entry as a height
				// increment. For example, Dimtxt 2.5 followed by an increment of 0.5 gives a
				// height of 3.0.
				if (cadCodeValue.Code == 1070 && cadCodeValue.GetIntValue() == 41)
				{
					dimtxt += data.DataList[i + 1].GetDoubleValue();
				}
				// The colour markers are read only in the UseObjectColor draw mode. Each marker
				// takes its palette index from the entry right after it.
				if (renderer.GetRasterizationOptions() != null && renderer.GetRasterizationOptions().DrawType == CadDrawTypeMode.UseObjectColor)
				{
					// Value 178 sets the colour on the transform entry's owner.
					if (cadCodeValue.Code == 1070 && cadCodeValue.GetIntValue() == 178)
					{
						entry.SetOwner(ArgbColor3.FromNativeColor(new PaletteColor2(data.DataList[i + 1].GetShortValue(), renderer.GetStyles()).ToColor()));
					}
					// Value 176 sets the text colour, which is later applied to the text style as
					// its material.
					if (cadCodeValue.Code == 1070 && cadCodeValue.GetIntValue() == 176)
					{
						textColor = ArgbColor3.FromNativeColor(new PaletteColor2(data.DataList[i + 1].GetShortValue(), renderer.GetStyles()).ToColor());
					}
				}
			}
		}
		RenderSettings12 settings = CreateSettings(renderer, result, tolerance.ToleranceString, dimtxt, string.Empty);
		List<RenderSettings12> item = MTextPlainConverter.ParseFragments(result, settings, true);
		foreach (RenderSettings12 item2 in item)
		{
			// Fragments that are not dirty, whose label is not "IfcStylingOverride" and whose tag
			// has non-blank text get a resource string added on both sides of the tag.
			if (!item2.GetIsDirty() && item2.GetLabel() != "IfcStylingOverride" && item2.GetTag().Trim().Length > 0)
			{
				item2.SetTag(ResourceStrings2.GetString(-923334665) + item2.GetTag() + ResourceStrings2.GetString(-923334665));
			}
		}
		// A given position takes precedence over the tolerance's own insertion point; the style is
		// built with isBold true.
		TextStyle4 textStyle = CreateTextStyle(item, dimtxt, position ?? tolerance.InsertionPoint, true);
		textStyle.SetMaterial(textColor);
		textStyle.SetAngle(GetDirectionAngle(tolerance.DirectionVector));
		// The position is moved half the text height along (sin, cos) of the angle. For example,
		// at angle 0 with height 2.5, X stays the same and Y rises by 1.25; at 90 degrees, X grows
		// by 1.25 instead.
		double angleRad = GeometryMath.DegreesToRadians(textStyle.GetAngle());
		textStyle.GetPosition().X += Math.Sin(angleRad) * dimtxt / 2.0;
		textStyle.GetPosition().Y += Math.Cos(angleRad) * dimtxt / 2.0;
		return textStyle;
	}

	public TextStyle4 BuildText(CadRenderer renderer, CadText cadText, TransformEntry entityModel, Cad3DPoint cad3DPoint)
	{
		TextStyle4 result = null;
		string originalString = cadText.DefaultValue;
		string text = cadText.StyleType;
		// Single-line text is not decoded: the raw DefaultValue is used both as the text and as
		// the string checked for encodability.
		RenderSettings12 settings = CreateSettings(renderer, originalString, cadText.DefaultValue, cadText.TextHeight, text);
		List<RenderSettings12> fragments = MTextPlainConverter.ParseFragments(originalString, settings, false);
		result = CreateTextStyle(fragments, cadText.TextHeight, cad3DPoint, false);
		result.SetDirection(cadText.ExtrusionDirection);
		result.SetIsEnabled(true);
		// The angle is the negated rotation, which matches the sign convention of
		// GetDirectionAngle, where a counter-clockwise vector gives a negative angle.
		result.SetAngle((float)(0.0 - cadText.TextRotation));
		// Generation flag 6 satisfies both checks, so it sets rows and columns to -1 together;
		// flag 2 sets only rows and flag 4 only columns.
		if (cadText.GenerationFlag == 2 || cadText.GenerationFlag == 6)
		{
			result.SetRows(-1);
		}
		if (cadText.GenerationFlag == 4 || cadText.GenerationFlag == 6)
		{
			result.SetColumns(-1);
		}
		foreach (RenderSettings12 item in fragments)
		{
			item.SetMaxValue((float)GeometryUtils.DegreesToRadians(cadText.ObliqueAngle));
			// A ScaleX below 1e-4 (for example zero) falls back to 1 so fragments are never
			// collapsed to zero width.
			item.SetHeight((cadText.ScaleX < 9.999999747378752E-05) ? 1f : ((float)cadText.ScaleX));
		}
		return result;
	}

	private TextStyle4 CreateTextStyle(List<RenderSettings12> fragments, CadMLeader leader, Cad3DPoint position)
	{
		TextStyle4 textStyle = new TextStyle4(fragments);
		float angleDeg = GetDirectionAngle(leader.ContextData.TextDirectionPoint);
		// GetDirectionAngle already returns degrees.
		textStyle.SetAngle(angleDeg);
		textStyle.SetPosition(new ZenviNor.Primitives.Point3D(position.X, position.Y, position.Z));
		textStyle.SetWidth((float)leader.ContextData.TextHeight);
		// Leaders get an infinite spacing and a zero direction vector rather than values from the
		// entity.
		textStyle.SetSpacing(double.PositiveInfinity);
		textStyle.SetDirection(new Cad3DPoint());
		// A line spacing factor of zero is taken as unset, so the style's opacity keeps its
		// default.
		if (leader.ContextData.TextLineSpacingFactor != 0.0)
		{
			textStyle.SetOpacity((float)leader.ContextData.TextLineSpacingFactor);
		}
		return textStyle;
	}

	private TextStyle4 CreateTextStyle(List<RenderSettings12> fragments, CadMText mText, string text)
	{
		TextStyle4 textStyle = new TextStyle4(fragments);
		textStyle.SetAngle(GetMTextAngle(mText));
		textStyle.SetPosition(new ZenviNor.Primitives.Point3D(mText.InsertionPoint.X, mText.InsertionPoint.Y, mText.InsertionPoint.Z));
		textStyle.SetWidth((float)mText.InitialTextHeight);
		// A reference rectangle width below 1e-4 is replaced with infinity a few lines below, so
		// zero-width MText is handled like leader and single-line text.
		textStyle.SetSpacing(mText.ReferenceRectangleWidth);
		textStyle.SetDirection(mText.ExtrusionDirection);
		textStyle.SetAttachment(mText.AttachmentPoint);
		textStyle.SetFillMode(mText.BackgroundFillSetting);
		textStyle.SetWeight(mText.FillColor);
		// As with leaders, a spacing factor of zero leaves the opacity at its default.
		if (mText.SpacingFactor != 0.0)
		{
			textStyle.SetOpacity((float)mText.SpacingFactor);
		}
		if (mText.ReferenceRectangleWidth < 9.999999747378752E-05)
		{
			textStyle.SetSpacing(double.PositiveInfinity);
		}
		return textStyle;
	}

	private TextStyle4 CreateTextStyle(List<RenderSettings12> fragments, double height, Cad3DPoint position, bool isBold)
	{
		TextStyle4 textStyle = new TextStyle4(fragments);
		textStyle.SetPosition(new ZenviNor.Primitives.Point3D(position.X, position.Y, position.Z));
		textStyle.SetWidth((float)height);
		textStyle.SetSpacing(double.PositiveInfinity);
		textStyle.SetDirection(new Cad3DPoint());
		textStyle.SetIsBold(isBold);
		return textStyle;
	}

	/// <summary>
	/// With a zero direction vector, the rotation in radians is converted to degrees before the
	/// &gt;180 fold.
	/// </summary>
	private static float GetMTextAngle(CadMText mText)
	{
		Cad3DPoint directionVector = mText.DirectionVector;
		// All three components must be within 1e-4 of zero for the rotation angle to be used
		// instead of the direction vector.
		if (Math.Abs(directionVector.X) < 9.999999747378752E-05 && Math.Abs(directionVector.Y) < 9.999999747378752E-05 && Math.Abs(directionVector.Z) < 9.999999747378752E-05)
		{
			float angle = (float)GeometryMath.RadiansToDegrees(mText.RotationAngleRad);
			if (angle > 180f)
			{
				angle = 360f - angle;
			}
			return angle;
		}
		float directionAngle = GetDirectionAngle(directionVector);
		// An extrusion pointing exactly down the Z axis adds 180 degrees to the angle taken from
		// the direction vector.
		if (mText.ExtrusionDirection.Z == -1.0)
		{
			directionAngle += 180f;
		}
		return directionAngle;
	}

	private static RenderSettings12 CreateSettings(CadRenderer renderer, string text, string originalText, double height, string styleName)
	{
		RenderSettings12 settings = new RenderSettings12();
		// The height goes into the width slot, matching how the CreateTextStyle overloads store
		// height with SetWidth.
		settings.SetWidth((float)height);
		settings.SetTag(text);
		// Whether the original, undecoded text fits the drawing's encoding helps choose the font;
		// ResolveFontName also reports two flags that are copied onto the settings.
		bool encodable = TextLayoutHelper.IsEncodable(originalText, renderer.GetEldeTix().SpecifiedEncoding);
		settings.SetLabel(TextGeometryHelper.ResolveFontName(renderer.GetEldeTix(), styleName, renderer.GetEldeTix().DefaultFont, encodable, out var isLocked, out var isSelected));
		settings.SetIsLocked(isLocked);
		settings.SetIsSelected(isSelected);
		CadStyleTableObject cadStyleTableObject = TextGeometryHelper.FindStyle(renderer.GetEldeTix(), styleName, null);
		float widthFactor = 1f;
		// A found style supplies its width factor as the fragment height, replaced with 1 when it
		// is below 0.0001, for example zero.
		if (cadStyleTableObject != null)
		{
			widthFactor = (float)cadStyleTableObject.WidthFactor;
			settings.SetHeight(widthFactor);
		}
		if (widthFactor < 0.0001f)
		{
			settings.SetHeight(1f);
		}
		return settings;
	}

	private static float GetDirectionAngle(Cad3DPoint direction)
	{
		double angle = 0.0;
		// Rounding to four places lets tiny floating-point noise count as zero in the zero-vector
		// check.
		double x = Math.Round(direction.X, 4);
		double y = Math.Round(direction.Y, 4);
		if (Math.Abs(x) > 9.999999747378752E-05 || Math.Abs(y) > 9.999999747378752E-05)
		{
			// An X that rounds to 0 at two places snaps to vertical. For example, (0.004, 1) gives
			// -90 degrees, and (0, -1) gives +90.
			if (Math.Round(x, 2) == 0.0)
			{
				angle = Math.PI / 2.0 * -1.0 * (double)Math.Sign(y);
			}
			else
			{
				// The arctangent uses the unrounded components and is negated; X below zero adds
				// π. For example, (1, 1) gives -45, and (-1, 0) gives 180.
				angle = -Math.Atan(direction.Y / direction.X);
				if (direction.X < 0.0)
				{
					angle += Math.PI;
				}
			}
		}
		return GeometryMath.RadiansToDegrees(angle);
	}
}
