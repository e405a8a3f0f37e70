/*
 * Copies Aspose.Slides formatting from one object onto another, one property at a time, as a
 * merge. Most scalar properties are written only when the source holds a defined value, with
 * NotDefined, Default, NaN or null acting as "unset" markers, so the target otherwise keeps its
 * own value. The entry points CopyFormat, CopyParagraphFormat, CopyPortionFormat and
 * CopyFillFormat fan out into private helpers for bullets, tabs, lines, fills, gradients,
 * patterns, pictures, effects and hyperlinks. Several helpers are shared, so a change to
 * CopyFillCore, for example, affects both shape fills and fill overlays.
 */
using Aspose.Slides;using Aspose.Slides.Effects;using Aspose.Slides.Charts;using System.Linq;using System.Collections;using System.Collections.Generic;

///<summary>

///Copy value helpers

///</summary>

internal static class FormatCopier2

{

	/// <summary>
	/// skipFill lets a caller keep the target's own fill. Line and effect are still copied, each
	/// subject to its own "not defined" check inside its helper.
	/// </summary>
	internal static void CopyFormat(IFormat source, IFormat target, bool skipFill)

	{

		if (!skipFill)

		{

			CopyFillFormat(source.Fill, target.Fill);

		}

		CopyLineFormat(source.Line, target.Line);

		CopyEffectFormat(source.Effect, target.Effect);

	}

	internal static void CopyParagraphFormat(IParagraphFormat source, IParagraphFormat target)

	{

		// Depth uses 0 as its unset marker, so a source at depth 0 can never reset a target at
		// depth 2. The checks below use NaN, NotDefined or Default in the same way.
		if (source.Depth != 0)

		{

			target.Depth = source.Depth;

		}

		if (source.Alignment != TextAlignment.NotDefined)

		{

			target.Alignment = source.Alignment;

		}

		if (!float.IsNaN(source.SpaceWithin))

		{

			target.SpaceWithin = source.SpaceWithin;

		}

		if (!float.IsNaN(source.SpaceBefore))

		{

			target.SpaceBefore = source.SpaceBefore;

		}

		if (!float.IsNaN(source.SpaceAfter))

		{

			target.SpaceAfter = source.SpaceAfter;

		}

		// Tri-state flags treat NotDefined as unset, so only an explicit True or False in the
		// source is written.
		if (source.EastAsianLineBreak != NullableBool.NotDefined)

		{

			target.EastAsianLineBreak = source.EastAsianLineBreak;

		}

		if (source.RightToLeft != NullableBool.NotDefined)

		{

			target.RightToLeft = source.RightToLeft;

		}

		if (source.LatinLineBreak != NullableBool.NotDefined)

		{

			target.LatinLineBreak = source.LatinLineBreak;

		}

		if (source.HangingPunctuation != NullableBool.NotDefined)

		{

			target.HangingPunctuation = source.HangingPunctuation;

		}

		if (!float.IsNaN(source.MarginLeft))

		{

			target.MarginLeft = source.MarginLeft;

		}

		if (!float.IsNaN(source.MarginRight))

		{

			target.MarginRight = source.MarginRight;

		}

		if (!float.IsNaN(source.Indent))

		{

			target.Indent = source.Indent;

		}

		if (!float.IsNaN(source.DefaultTabSize))

		{

			target.DefaultTabSize = source.DefaultTabSize;

		}

		if (source.FontAlignment != FontAlignment.Default)

		{

			target.FontAlignment = source.FontAlignment;

		}

		// The bullet, tabs and default run format are merged after the scalar properties. Each
		// helper applies its own rule for when the source counts as unset.
		CopyBulletFormat(source.Bullet, target.Bullet);

		CopyTabs(source.Tabs, target.Tabs);

		CopyPortionFormat(source.DefaultPortionFormat, target.DefaultPortionFormat);

	}

	private static void CopyBulletFormat(IBulletFormat source, IBulletFormat target)

	{

		// Only the bullet type is checked. Once it is defined, every bullet field below, including
		// Char, Font and Color, overwrites the target even if the source left that field at a
		// default.
		if (source.Type == BulletType.NotDefined)

		{

			return;

		}

		target.Type = source.Type;

		target.Char = source.Char;

		target.Height = source.Height;

		target.NumberedBulletStartWith = source.NumberedBulletStartWith;

		target.NumberedBulletStyle = source.NumberedBulletStyle;

		target.IsBulletHardColor = source.IsBulletHardColor;

		target.IsBulletHardFont = source.IsBulletHardFont;

		target.Font = source.Font;

		target.Color.CopyFrom(source.Color);

	}

	private static void CopyTabs(ITabCollection source, ITabCollection target)

	{

		// An empty source leaves the target's tabs as they are; otherwise the target list is
		// replaced. Source tabs at 1 and 2 over target tabs at 1, 3 and 5 leave only the two
		// source tabs.
		if (((ICollection)source).Count == 0)

		{

			return;

		}

		target.Clear();

		for (int i = 0; i < ((ICollection)source).Count; i++)

		{

			ITab tab = source[i];

			// Each tab is rebuilt from its position and alignment, so only those two values carry
			// over.
			target.Add(tab.Position, tab.Alignment);

		}

	}

	internal static void CopyPortionFormat(IPortionFormat source, IPortionFormat target)

	{

		if (source.BookmarkId != null)

		{

			target.BookmarkId = source.BookmarkId;

		}

		// SmartTagClean is copied only when the source value is false, so a true in the source
		// never overwrites a false in the target.
		if (!source.SmartTagClean)

		{

			target.SmartTagClean = source.SmartTagClean;

		}

		// These explicit casts throw InvalidCastException if the runtime object does not also
		// implement IBasePortionFormat or IHyperlinkContainer.
		CopyBasePortionFormat((IBasePortionFormat)source, (IBasePortionFormat)target);

		CopyHyperlinks((IHyperlinkContainer)source, (IHyperlinkContainer)target);

	}

	private static void CopyBasePortionFormat(IBasePortionFormat source, IBasePortionFormat target)

	{

		if (source.FontBold != NullableBool.NotDefined)

		{

			target.FontBold = source.FontBold;

		}

		if (source.FontItalic != NullableBool.NotDefined)

		{

			target.FontItalic = source.FontItalic;

		}

		if (source.Kumimoji != NullableBool.NotDefined)

		{

			target.Kumimoji = source.Kumimoji;

		}

		if (source.NormaliseHeight != NullableBool.NotDefined)

		{

			target.NormaliseHeight = source.NormaliseHeight;

		}

		if (source.ProofDisabled != NullableBool.NotDefined)

		{

			target.ProofDisabled = source.ProofDisabled;

		}

		if (source.FontUnderline != TextUnderlineType.NotDefined)

		{

			target.FontUnderline = source.FontUnderline;

		}

		if (source.TextCapType != TextCapType.NotDefined)

		{

			target.TextCapType = source.TextCapType;

		}

		if (source.StrikethroughType != TextStrikethroughType.NotDefined)

		{

			target.StrikethroughType = source.StrikethroughType;

		}

		if (source.IsHardUnderlineLine != NullableBool.NotDefined)

		{

			target.IsHardUnderlineLine = source.IsHardUnderlineLine;

		}

		if (source.IsHardUnderlineFill != NullableBool.NotDefined)

		{

			target.IsHardUnderlineFill = source.IsHardUnderlineFill;

		}

		if (!float.IsNaN(source.FontHeight))

		{

			target.FontHeight = source.FontHeight;

		}

		if (!float.IsNaN(source.Escapement))

		{

			target.Escapement = source.Escapement;

		}

		if (!float.IsNaN(source.KerningMinimalSize))

		{

			target.KerningMinimalSize = source.KerningMinimalSize;

		}

		// Language ids and the four fonts use null as their unset marker.
		if (source.LanguageId != null)

		{

			target.LanguageId = source.LanguageId;

		}

		if (source.AlternativeLanguageId != null)

		{

			target.AlternativeLanguageId = source.AlternativeLanguageId;

		}

		if (!float.IsNaN(source.Spacing))

		{

			target.Spacing = source.Spacing;

		}

		if (source.LatinFont != null)

		{

			target.LatinFont = source.LatinFont;

		}

		if (source.EastAsianFont != null)

		{

			target.EastAsianFont = source.EastAsianFont;

		}

		if (source.ComplexScriptFont != null)

		{

			target.ComplexScriptFont = source.ComplexScriptFont;

		}

		if (source.SymbolFont != null)

		{

			target.SymbolFont = source.SymbolFont;

		}

		// The highlight colour is judged by its ColorType rather than by null. It is copied with
		// CopyFrom into the target's existing colour object.
		if (source.HighlightColor.ColorType != ColorType.NotDefined)

		{

			target.HighlightColor.CopyFrom(source.HighlightColor);

		}

		// The nested line, fill, underline and effect formats are merged last, through the same
		// helpers that are used for whole shapes.
		CopyLineFormat(source.LineFormat, target.LineFormat);

		CopyFillFormat(source.FillFormat, target.FillFormat);

		CopyLineFormat(source.UnderlineLineFormat, target.UnderlineLineFormat);

		CopyFillFormat(source.UnderlineFillFormat, target.UnderlineFillFormat);

		CopyEffectFormat(source.EffectFormat, target.EffectFormat);

	}

	private static void CopyLineFormat(ILineFormat source, ILineFormat target)

	{

		// A line is copied all or nothing: once the source has any defined format, every field
		// below replaces the target's value.
		if (source.IsFormatNotDefined)

		{

			return;

		}

		target.Width = source.Width;

		target.DashStyle = source.DashStyle;

		target.CapStyle = source.CapStyle;

		target.Style = source.Style;

		target.Alignment = source.Alignment;

		target.JoinStyle = source.JoinStyle;

		target.MiterLimit = source.MiterLimit;

		target.BeginArrowheadStyle = source.BeginArrowheadStyle;

		target.EndArrowheadStyle = source.EndArrowheadStyle;

		target.BeginArrowheadWidth = source.BeginArrowheadWidth;

		target.EndArrowheadWidth = source.EndArrowheadWidth;

		target.BeginArrowheadLength = source.BeginArrowheadLength;

		target.EndArrowheadLength = source.EndArrowheadLength;

		// A null source pattern clears the target's custom dash pattern instead of leaving it
		// unchanged.
		if (source.CustomDashPattern != null)

		{

			target.CustomDashPattern = new float[source.CustomDashPattern.Length];

			source.CustomDashPattern.CopyTo(target.CustomDashPattern, 0);

		}

		else

		{

			target.CustomDashPattern = null;

		}

		CopyLineFillFormat(source.FillFormat, target.FillFormat);

	}

	private static void CopyLineFillFormat(ILineFillFormat source, ILineFillFormat target)

	{

		// Unlike CopyFillFormat, no NotDefined check guards this copy. The fill type, solid
		// colour, gradient and pattern are all copied, whatever fill type the source uses.
		target.FillType = source.FillType;

		target.RotateWithShape = source.RotateWithShape;

		target.SolidFillColor.CopyFrom(source.SolidFillColor);

		CopyGradientFormat(source.GradientFormat, target.GradientFormat);

		CopyPatternFormat(source.PatternFormat, target.PatternFormat);

	}

	private static void CopyGradientFormat(IGradientFormat source, IGradientFormat target)

	{

		target.TileFlip = source.TileFlip;

		target.GradientDirection = source.GradientDirection;

		target.LinearGradientAngle = source.LinearGradientAngle;

		target.LinearGradientScaled = source.LinearGradientScaled;

		target.GradientShape = source.GradientShape;

		CopyGradientStops(source.GradientStops, target.GradientStops);

	}

	private static void CopyGradientStops(IGradientStopCollection source, IGradientStopCollection target)

	{

		// The target's stops are always cleared first, so an empty source leaves the target with
		// no stops, unlike CopyTabs.
		target.Clear();

		for (int i = 0; i < ((ICollection)source).Count; i++)

		{

			IGradientStop stop = source[i];

			ColorType colorType = stop.Color.ColorType;

			// Each stop is re-added in the colour form its type needs: Scheme passes SchemeColor,
			// Preset passes PresetColor, and every other type passes the resolved Color. A scheme
			// stop at position 0.5 becomes Add(0.5, SchemeColor).
			if (colorType != ColorType.Scheme)

			{

				if (colorType != ColorType.Preset)

				{

					target.Add(stop.Position, stop.Color.Color);

				}

				else

				{

					target.Add(stop.Position, stop.Color.PresetColor);

				}

			}

			else

			{

				target.Add(stop.Position, stop.Color.SchemeColor);

			}

		}

	}

	private static void CopyPatternFormat(IPatternFormat source, IPatternFormat target)

	{

		target.PatternStyle = source.PatternStyle;

		target.ForeColor.CopyFrom(source.ForeColor);

		target.BackColor.CopyFrom(source.BackColor);

	}

	internal static void CopyFillFormat(IFillFormat source, IFillFormat target)

	{

		// A source fill whose type is NotDefined leaves the target fill untouched.
		if (source.FillType != FillType.NotDefined)

		{

			CopyFillCore(source, target);

		}

	}

	/// <summary>
	/// This core copy has no guard. It is shared with CopyFillOverlay, which therefore copies an
	/// overlay's fill even when that fill's type is NotDefined.
	/// </summary>
	private static void CopyFillCore(IFillFormat source, IFillFormat target)

	{

		target.FillType = source.FillType;

		target.RotateWithShape = source.RotateWithShape;

		target.SolidFillColor.CopyFrom(source.SolidFillColor);

		CopyGradientFormat(source.GradientFormat, target.GradientFormat);

		CopyPatternFormat(source.PatternFormat, target.PatternFormat);

		CopyPictureFillFormat(source.PictureFillFormat, target.PictureFillFormat);

	}

	private static void CopyPictureFillFormat(IPictureFillFormat source, IPictureFillFormat target)

	{

		target.Dpi = source.Dpi;

		target.PictureFillMode = source.PictureFillMode;

		target.CropLeft = source.CropLeft;

		target.CropTop = source.CropTop;

		target.CropRight = source.CropRight;

		target.CropBottom = source.CropBottom;

		CopyPicture(source.Picture, target.Picture);

	}

	private static void CopyPicture(ISlidesPicture source, ISlidesPicture target)

	{

		// The image reference is assigned first. The transform list is then cleared and refilled
		// in source order, so the transforms apply in the same sequence.
		target.Image = source.Image;

		target.LinkPathLong = source.LinkPathLong;

		((ICollection<IImageTransformOperation>)target.ImageTransform).Clear();

		for (int i = 0; i < ((ICollection<IImageTransformOperation>)source.ImageTransform).Count; i++)

		{

			((ICollection<IImageTransformOperation>)target.ImageTransform).Add(source.ImageTransform[i]);

		}

	}

	private static void CopyEffectFormat(IEffectFormat source, IEffectFormat target)

	{

		// When the source has no effects, the method returns without removing any effects already
		// on the target. An effect that is absent in the source is likewise left as it is on the
		// target.
		if (source.IsNoEffects)

		{

			return;

		}

		if (source.BlurEffect != null)

		{

			// Blur is set in one call from its radius and grow. Each other effect is first enabled
			// on the target, and then its properties are copied from the source.
			target.SetBlurEffect(source.BlurEffect.Radius, source.BlurEffect.Grow);

		}

		if (source.FillOverlayEffect != null)

		{

			target.EnableFillOverlayEffect();

			CopyFillOverlay(source.FillOverlayEffect, target.FillOverlayEffect);

		}

		if (source.GlowEffect != null)

		{

			target.EnableGlowEffect();

			CopyGlow(source.GlowEffect, target.GlowEffect);

		}

		if (source.InnerShadowEffect != null)

		{

			target.EnableInnerShadowEffect();

			CopyInnerShadow(source.InnerShadowEffect, target.InnerShadowEffect);

		}

		if (source.OuterShadowEffect != null)

		{

			target.EnableOuterShadowEffect();

			CopyOuterShadow(source.OuterShadowEffect, target.OuterShadowEffect);

		}

		if (source.PresetShadowEffect != null)

		{

			target.EnablePresetShadowEffect();

			CopyPresetShadow(source.PresetShadowEffect, target.PresetShadowEffect);

		}

		if (source.ReflectionEffect != null)

		{

			target.EnableReflectionEffect();

			CopyReflection(source.ReflectionEffect, target.ReflectionEffect);

		}

		if (source.SoftEdgeEffect != null)

		{

			target.EnableSoftEdgeEffect();

			CopySoftEdge(source.SoftEdgeEffect, target.SoftEdgeEffect);

		}

	}

	private static void CopyFillOverlay(IFillOverlay source, IFillOverlay target)

	{

		target.Blend = source.Blend;

		CopyFillCore(source.FillFormat, target.FillFormat);

	}

	private static void CopyGlow(IGlow source, IGlow target)

	{

		target.Radius = source.Radius;

		target.Color.CopyFrom(source.Color);

	}

	private static void CopyInnerShadow(IInnerShadow source, IInnerShadow target)

	{

		target.BlurRadius = source.BlurRadius;

		target.Direction = source.Direction;

		target.Distance = source.Distance;

		target.ShadowColor.CopyFrom(source.ShadowColor);

	}

	private static void CopyOuterShadow(IOuterShadow source, IOuterShadow target)

	{

		target.BlurRadius = source.BlurRadius;

		target.Direction = source.Direction;

		target.Distance = source.Distance;

		target.RectangleAlign = source.RectangleAlign;

		target.SkewHorizontal = source.SkewHorizontal;

		target.SkewVertical = source.SkewVertical;

		target.RotateShadowWithShape = source.RotateShadowWithShape;

		target.ScaleHorizontal = source.ScaleHorizontal;

		target.ScaleVertical = source.ScaleVertical;

		target.ShadowColor.CopyFrom(source.ShadowColor);

	}

	private static void CopyPresetShadow(IPresetShadow source, IPresetShadow target)

	{

		target.Direction = source.Direction;

		target.Distance = source.Distance;

		target.Preset = source.Preset;

		target.ShadowColor.CopyFrom(source.ShadowColor);

	}

	private static void CopyReflection(IReflection source, IReflection target)

	{

		// Reflection carries shadow-style geometry as well as alpha and opacity ranges, so all
		// fourteen values are copied without any unset check.
		target.StartPosAlpha = source.StartPosAlpha;

		target.EndPosAlpha = source.EndPosAlpha;

		target.FadeDirection = source.FadeDirection;

		target.StartReflectionOpacity = source.StartReflectionOpacity;

		target.EndReflectionOpacity = source.EndReflectionOpacity;

		target.BlurRadius = source.BlurRadius;

		target.Direction = source.Direction;

		target.Distance = source.Distance;

		target.RectangleAlign = source.RectangleAlign;

		target.SkewHorizontal = source.SkewHorizontal;

		target.SkewVertical = source.SkewVertical;

		target.RotateShadowWithShape = source.RotateShadowWithShape;

		target.ScaleHorizontal = source.ScaleHorizontal;

		target.ScaleVertical = source.ScaleVertical;

	}

	private static void CopySoftEdge(ISoftEdge source, ISoftEdge target)

	{

		target.Radius = source.Radius;

	}

	private static void CopyHyperlinks(IHyperlinkContainer source, IHyperlinkContainer target)

	{

		// A null hyperlink in the source keeps the target's existing hyperlink rather than
		// removing it.
		if (source.HyperlinkClick != null)

		{

			target.HyperlinkClick = source.HyperlinkClick;

		}

		if (source.HyperlinkMouseOver != null)

		{

			target.HyperlinkMouseOver = source.HyperlinkMouseOver;

		}

	}

}
