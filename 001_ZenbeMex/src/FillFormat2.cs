/*
 * Holds several related types: an abstract fill base, an exception type, an alignment holder, a
 * static writer for paragraph and run properties, and a store of font alternatives. The fill base
 * reads and writes fore and back colors through overridable ColorSource hooks, and resolves them
 * against a ColorContext that comes from an explicit override first, then the owner.
 * PropertyWriter3 walks a property store key by key and emits entries into a PropertyBag7. Some
 * keys are written at once, while others only set flags that are combined after the loop.
 * SettingsStore2 maps a font name to an ordered list of alternative names, loads and saves that
 * map as XML, and uses it in FindFont to pick the first installed alternative.
 */
using System;

using ZenbeMex;
using ZenbeMex.Themes;

///<summary>
///Class represents fill properties for a shape.
///</summary>
internal abstract class FillFormat2 : IFormatHolder, IFillElement, INode
{
	internal abstract FillFormat2 Copy();

	internal abstract ColorValue GetForeColor(IBoundsSource source);

	/// <summary>
	/// Gets the type of filling.
	/// </summary>
	/// <value>The type of filling.</value>
	[ZenbeMex.XAttr.XAttrKey]
	internal abstract TextRunKind FillKind();

	internal abstract Shading GetBackShading(IBoundsSource source);

	#region Scheme

	/// <summary>
	/// Owner of this fill. ResolveContext falls back to its GetColorContext when no override is
	/// set, and Visible(false) adds a child to it, so it must be non-null before that call.
	/// </summary>
	[ZenbeMex.XAttr.XAttrOptional]
	private StrokeSource owner;
	/// <summary>
	/// Set only through SetContextOverride. When it is non-null, it takes precedence over the
	/// owner's context in ResolveContext.
	/// </summary>
	private ColorContext contextOverride;

	#endregion

	[System.Runtime.CompilerServices.SpecialName]
	public ColorValue ForeColor()
	{
		// The context passed to ToColor may be null when neither an override nor an owner is set.
		return ForeFormat() == null ? ColorValue.Empty : ForeFormat().ToColor(ResolveContext(), null);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public void ForeColor(ColorValue color)
	{
		// ApplyForeFormat does nothing in this base class, so the color is kept only by subclasses
		// that override it.
		ApplyForeFormat(HexColorBrush.FromColor(color));
	}

	[System.Runtime.CompilerServices.SpecialName]
	public ColorValue BackColor()
	{
		// Uses the one-argument ToColor, whereas ShadingColor below passes an extra null argument.
		// Both return Empty when there is no back format.
		return BackFormat() == null ? ColorValue.Empty : BackFormat().ToColor(ResolveContext());
	}

	[System.Runtime.CompilerServices.SpecialName]
	public ColorValue ShadingColor()
	{
		return BackFormat() == null ? ColorValue.Empty : BackFormat().ToColor(ResolveContext(), null);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public void BackColor(ColorValue color)
	{
		ApplyBackFormat(HexColorBrush.FromColor(color));
	}

	[System.Runtime.CompilerServices.SpecialName]
	public virtual CellInfo[] Stops()
	{
		// Null means the base fill has no stops.
		return null;
	}

	public virtual byte[] ImageData
	{
		get
		{
			return null;
		}
	}

	[System.Runtime.CompilerServices.SpecialName]
	public virtual double Opacity()
	{
		// Returns the fore format's alpha value, or 1.0 when there is no fore format or it has no
		// alpha.
		if (ForeFormat() != null)
		{
			ShadowColorScheme alpha;

			alpha = ForeFormat().GetAlpha();
			if (alpha != null)
			{
				return alpha.GetValue();
			}
		}

		return 1.0;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public virtual void Opacity(double value)
	{
		// Without a fore format the value is dropped silently.
		if (ForeFormat() != null)
		{
			ForeFormat().SetOpacity(value);
		}
	}

	[System.Runtime.CompilerServices.SpecialName]
	public virtual double Rotation()
	{
		// Follows the same pattern as Opacity, but reads the back format's alpha. It defaults to
		// 1.0.
		if (BackFormat() != null)
		{
			ShadowColorScheme alpha;

			alpha = BackFormat().GetAlpha();
			if (alpha != null)
			{
				return alpha.GetValue();
			}
		}

		return 1.0;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public virtual void Rotation(double value)
	{
		if (BackFormat() != null)
		{
			BackFormat().SetOpacity(value);
		}
	}

	[System.Runtime.CompilerServices.SpecialName]
	public virtual bool Visible()
	{
		return true;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public virtual void Visible(bool value)
	{
		// Passing true does nothing. Passing false appends a new DefaultListLevel (the Texture
		// kind in CreateFill) to the owner.
		if (value == true)
		{
			return;
		}

		Owner().AddChild((IFillElement)new DefaultListLevel());
	}

	[System.Runtime.CompilerServices.SpecialName]
	public virtual bool Tile()
	{
		return false;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public virtual void Tile(bool value)
	{
		// The base class refuses tiling. Only subclasses that override this setter accept a value.
		throw new InvalidOperationException(StringTable.Get(1247250613));
	}

	[System.Runtime.CompilerServices.SpecialName]
	public virtual double Spread()
	{
		return 0;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public virtual void Spread(double value)
	{
	}

	[System.Runtime.CompilerServices.SpecialName]
	public virtual ZenbeMex.Drawing.GradientStyle GradientKind()
	{
		return ZenbeMex.Drawing.GradientStyle.None;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public virtual ZenbeMex.Drawing.GradientVariant GradientShape()
	{
		return ZenbeMex.Drawing.GradientVariant.None;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public StrokeSource Owner()
	{
		return owner;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public void Owner(StrokeSource value)
	{
		owner = value;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public bool HasPattern()
	{
		return false;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public void HasPattern(bool value)
	{
	}

	[System.Runtime.CompilerServices.SpecialName]
	public double PatternScale()
	{
		return 0;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public void StopPosition(double value)
	{
	}

	[System.Runtime.CompilerServices.SpecialName]
	public double Brightness()
	{
		return 0;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public void Brightness(double value)
	{
	}

	[System.Runtime.CompilerServices.SpecialName]
	public int Alpha()
	{
		return 0;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public void Alpha(int value)
	{
	}

	[System.Runtime.CompilerServices.SpecialName]
	public virtual ToneKind TileMode()
	{
		return default(ToneKind);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public virtual void TileMode(ToneKind mode)
	{
	}

	public virtual Shading GetShadingFor(IBoundsSource source)
	{
		// A null source short-circuits to null, so GetBackShading is never called with null.
		return source == null ? null : GetBackShading(source);
	}

	/// <summary>
	/// The base returns null. Every color, opacity and ApplyContext path above treats null as "no
	/// format" and falls back to a default.
	/// </summary>
	internal virtual ColorSource ForeFormat()
	{
		return null;
	}

	internal virtual void ApplyForeFormat(ColorSource format)
	{
	}

	internal virtual ColorSource BackFormat()
	{
		return null;
	}

	internal virtual void ApplyBackFormat(ColorSource format)
	{
	}

	[System.Runtime.CompilerServices.SpecialName]
	public bool IsLeaf()
	{
		return false;
	}

	protected FillFormat2()
	{
	}

	#region Registration

	/// <summary>
	/// Maps each of the seven listed kinds to its concrete subclass. Any other value throws
	/// ArgumentOutOfRangeException carrying the kind.
	/// </summary>
	internal static FillFormat2 CreateFill(TextRunKind kind)
	{
		switch (kind)
		{
			case TextRunKind.Solid:
				return new ChildNode4();
			case TextRunKind.Gradient:
				return new TableNode2();
			case TextRunKind.Image:
				return new DefaultStyleResolver2();
			case TextRunKind.Texture:
				return new DefaultListLevel();
			case TextRunKind.Pattern:
				return new PatternShading();
			case TextRunKind.Formula:
				return new FormulaNode();
			case TextRunKind.Shape:
				return new ShapeFormatImpl();
			default:
				throw new ArgumentOutOfRangeException(StringTable.Get(1247250616), kind, null);
		}
	}

	#endregion

	#region Shade colors

	internal virtual AnchorResult GetDefaultValue(IBoundsSource context)
	{
		return AnchorResult.CreateEmpty();
	}

	#endregion

	#region Comparison

	/// <summary>
	/// Equality requires the same object, or ArgumentGuard.SameType passing and an equal FillKind.
	/// Colors, owner and context override are not compared.
	/// </summary>
	public override bool Equals(object obj)
	{
		if (obj == this)
		{
			return true;
		}
		if (ArgumentGuard.SameType(this, obj) == false)
		{
			return false;
		}
		FillFormat2 that = (FillFormat2)obj;
		return (that.FillKind() == FillKind());
	}

	public override int GetHashCode()
	{
		// Hashes only FillKind, so it stays consistent with Equals.
		return FillKind().GetHashCode();
	}

	#endregion

	#region Apply

	public virtual void ApplyColor(ColorSource source)
	{
	}

	internal virtual ColorValue GetColorOrDefault(IBoundsSource source)
	{
		// Mirrors GetShadingFor: a null source yields Empty without calling GetForeColor.
		return source == null ? ColorValue.Empty : GetForeColor(source);
	}

	/// <summary>
	/// Replaces a fore or back format that is a ThemeColorReference with its ResolveColor result
	/// for the given context. Formats of any other type are left unchanged, and fore and back are
	/// handled independently.
	/// </summary>
	internal virtual void ApplyContext(ColorContext context)
	{
		ThemeColorReference shadedSolidFillModel;

		shadedSolidFillModel = ForeFormat() as ThemeColorReference;
		if (shadedSolidFillModel != null)
		{
			ApplyForeFormat(shadedSolidFillModel.ResolveColor(context));
		}

		shadedSolidFillModel = BackFormat() as ThemeColorReference;
		if (shadedSolidFillModel != null)
		{
			ApplyBackFormat(shadedSolidFillModel.ResolveColor(context));
		}
	}

	public void WriteBytes(byte[] data)
	{
		// Only Solid fills act here; the cast matches CreateFill, which builds ChildNode4 for
		// Solid.
		if (FillKind() == TextRunKind.Solid)
		{
			((ChildNode4)this).GetImage().SetData(data);
		}
	}

	public INode Parent()
	{
		return Copy();
	}

	#endregion
	#region Scheme

	/// <summary>
	/// The precedence is override, then owner context, then null. ForeColor, BackColor and
	/// ShadingColor all pass this result to ToColor.
	/// </summary>
	internal ColorContext ResolveContext()
	{
		if (contextOverride != null)
		{
			return contextOverride;
		}

		if (owner == null)
		{
			return null;
		}

		return owner.GetColorContext();
	}

	#endregion

	internal void SetContextOverride(ColorContext context)
	{
		contextOverride = context;
	}
}

[System.Serializable]
internal sealed class RenderingException : DocumentException2
{
	public RenderingException()
    {
    }

	public RenderingException(string message)
		: base(message)
	{
	}

	public RenderingException(string message, Exception innerException)
		: base(message, innerException)
	{
	}

	/// <summary>
	/// Serialization constructor, passing the stored state to the base exception.
	/// </summary>
	private RenderingException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
: base(info, context)
	{
	}
}

internal sealed class AlignmentHolder
{
	public AlignmentHolder()
    {
    }

	#region Cloning

	internal AlignmentHolder Clone()
	{
		// A shallow copy is enough because the only field is an enum value.
		return ((AlignmentHolder)this.MemberwiseClone());
	}

	#endregion

	#region Alignment

	/// <summary>
	/// Starts at Center, which is also the fallback in SetAlignment.
	/// </summary>
	private ZenbeMex.Drawing.HorizontalAlignment alignment = ZenbeMex.Drawing.HorizontalAlignment.Center;

	internal ZenbeMex.Drawing.HorizontalAlignment GetAlignment()
	{
		return alignment;
	}

	internal void SetAlignment(ZenbeMex.Drawing.HorizontalAlignment value)
	{
		// Only Left, Center and Right are stored. Any other value resets the field to Center
		// instead of throwing.
		if (value == ZenbeMex.Drawing.HorizontalAlignment.Left || value == ZenbeMex.Drawing.HorizontalAlignment.Center || value == ZenbeMex.Drawing.HorizontalAlignment.Right)
		{
			alignment = value;
		}
		else
		{
			alignment = ZenbeMex.Drawing.HorizontalAlignment.Center;
		}
	}

	#endregion
}

internal static class PropertyWriter3
{
	/// <summary>
	/// Builds a new bag from every key in paraProps. isOuterDocumentBorder forces output of values
	/// that would otherwise be skipped as defaults, and isStyleBased gates the outline level and
	/// border style.
	/// </summary>
	internal static PropertyBag7 WriteParagraph(ParagraphFormat3 paraProps, bool isOuterDocumentBorder, bool isStyleBased)
	{
		int paramId = 0;
		PropertyBag7 builder = new PropertyBag7();
		Point2D3 paragraphMarkFormat = new Point2D3();

		int indentSource = 0;
		bool hasLeftIndent = false;
		bool hasRightIndent = false;
		bool hasFirstIndent = false;
		// Read before the loop because it changes how key 1020 is handled and is passed to WithX
		// after the loop.
		bool keepWithNext = (bool)paraProps.GetAttribute(1560);

		for (int i = 0; i < paraProps.GetCount(); i++)
		{
			paramId = paraProps.GetKeyAt(i);
			object param = paraProps[paramId];

			switch (paramId)
			{
				// These two keys are deliberately produce no output.
				case 1210:
				case 1230:
					continue;
				case 1020:
					{
						ZenbeMex.ParagraphAlignment alignment = (ZenbeMex.ParagraphAlignment)param;
						// Left becomes Right when keepWithNext is set. A remaining Left is written
						// only for the outer border case.
						if (alignment == ZenbeMex.ParagraphAlignment.Left && keepWithNext)
                            alignment = ZenbeMex.ParagraphAlignment.Right;
						if (alignment == ZenbeMex.ParagraphAlignment.Left && isOuterDocumentBorder == false)
							continue;
						builder.Add(StringTable.Get(1247614536), CharClass.ToAlignmentName(alignment));
					}
					continue;
				case 1040:
					{
						// Keys 1040, 1050 and 1060 each write their flag only when it is true or
						// the outer flag is set.
						bool keepLinesTogether = (bool)param;
						if (keepLinesTogether || isOuterDocumentBorder)
							builder.Add(StringTable.Get(1247612227), keepLinesTogether ? StringTable.Get(1247610618) : StringTable.Get(1247159308));
					}
					continue;
				case 1050:
					{
						bool keepWithNextParam = (bool)param;
						if (keepWithNextParam || isOuterDocumentBorder)
							builder.Add(StringTable.Get(1247103370), keepWithNextParam ? StringTable.Get(1247610618) : StringTable.Get(1247159308));
					}
					continue;
				case 1060:
					{
						bool pageBreakBefore = (bool)param;
						if (pageBreakBefore || isOuterDocumentBorder)
							builder.Add(StringTable.Get(1247612251), pageBreakBefore ? StringTable.Get(1247103347) : StringTable.Get(1247159308));
					}
					continue;
				case 1120:
					// A nonzero value makes the after-loop code treat any nonzero value of keys
					// 1160, 1150 and 1170 as present.
					indentSource = (int)param;
					continue;
				case 1150:
					// Keys 1150, 1160 and 1170 only record presence here. Their values are read
					// with GetAttribute after the loop.
					hasRightIndent = true;
					continue;
				case 1160:
					hasLeftIndent = true;
					continue;
				case 1170:
					hasFirstIndent = true;
					continue;
				case 1650:
					FieldInfo2 spacing = ((FieldInfo2)param);
					// Multiple is converted to lines: a value of 1.5 lines becomes 150 percent in
					// WriteLineSpacing, and exactly 1 is skipped unless outer. AtLeast is skipped
					// at zero, Exactly is always written, and an unknown rule throws. The continue
					// inside this switch moves on to the next key.
					switch (spacing.GetRule())
					{
						case ZenbeMex.LineSpacingRule.Multiple:
							double lines = UnitConverter4.ToLines(spacing.GetValue());
							if (lines == 1 && isOuterDocumentBorder == false)
								continue;
							WriteLineSpacing(builder, lines, 0);
							break;
						case ZenbeMex.LineSpacingRule.AtLeast:
							double spacingAtLeast = UnitConverter4.ToPoints(spacing.GetValue());
							if (spacingAtLeast == 0)
								continue;
							builder.Add(StringTable.Get(1247103116), spacingAtLeast, LengthUnit.Point);
							break;
						case ZenbeMex.LineSpacingRule.Exactly:
							double spacingExactly = UnitConverter4.ToPoints(spacing.GetValue());
							builder.Add(StringTable.Get(1247103116), spacingExactly, LengthUnit.Point);
							break;
						default:
							throw new System.InvalidOperationException(StringTable.Get(1247802411));
					}
					continue;
				case 1200:
					// Keys 1200 and 1220 fill the left and right edges of the mark format in
					// points.
					paragraphMarkFormat.SetLeft(UnitConverter4.ToPoints((int)param));
					continue;
				case 1220:
					paragraphMarkFormat.SetRight(UnitConverter4.ToPoints((int)param));
					continue;
				case 1350:
				case 1360:
				case 1370:
				case 1380:
					// A border of None is skipped. GetBorderType maps the key to its side, and any
					// other key would throw there.
					ZenbeMex.Border border = (ZenbeMex.Border)param;
					if (border.IsNone())
						continue;
					BorderApplier.Apply(builder, border, GetBorderType(paramId), true, false, isStyleBased, false);
					continue;
				case 1460:
					ZenbeMex.Shading shading = (ZenbeMex.Shading)param;
					if (shading.IsEmpty())
						continue;
					ShadingHelper2.Write(shading, builder);
					continue;
				case 1470:
					bool suppress = (bool)param;
					if (suppress == true && isOuterDocumentBorder == false)
						continue;
					// True is skipped unless outer. Otherwise the same value, 2 when true and 0
					// when false, is written under two keys.
					double space = suppress ? 2 : 0;
					builder.Add(StringTable.Get(1247612093), space);
					builder.Add(StringTable.Get(1247612304), space);
					continue;
				case 1480:
					// Applies only to style property sets. The orientation name is written unless
					// it equals one fixed name, and even then it is written for the outer case.
					if (paraProps.IsStyle() == false)
						continue;
					string textRotation = BorderHelper2.ToVerticalName((ZenbeMex.TextOrientation)param);
					if (textRotation != StringTable.Get(1247608959) || isOuterDocumentBorder)
						builder.Add(StringTable.Get(1247614527), textRotation);
					continue;
				case 1280:
					ZenbeMex.OutlineLevel outlineLevel = (ZenbeMex.OutlineLevel)param;
					// Written only for style-based output and a level other than BodyText, as the
					// level's integer plus one. A level whose integer is 0 gives 1.0.
					if (isStyleBased && outlineLevel != ZenbeMex.OutlineLevel.BodyText)
						builder.Add(StringTable.Get(1247620270), (double)((int)outlineLevel + 1));
					continue;
			}
		}

		// These reads happen whether or not the keys appeared in the loop. The presence flags
		// decide what is actually emitted.
		double spaceBefore = UnitConverter4.ToPoints((int)paraProps.GetAttribute(1160));
		double spaceAfter = UnitConverter4.ToPoints((int)paraProps.GetAttribute(1150));
		double leftIndent = UnitConverter4.ToPoints((int)paraProps.GetAttribute(1170));
		if (indentSource != 0)
		{
			if (spaceBefore != 0)
				hasLeftIndent = true;
			if (spaceAfter != 0)
				hasRightIndent = true;
			if (leftIndent != 0)
				hasFirstIndent = true;
		}

		// The key 1170 value is written when flagged and either nonzero or outer.
		if (hasFirstIndent && (leftIndent != 0 || isOuterDocumentBorder))
			builder.Add(StringTable.Get(1247612111), leftIndent, LengthUnit.Point);

		// The key 1160 value becomes the bottom edge with its flag, and the key 1150 value becomes
		// the top edge with its flag.
		paragraphMarkFormat.SetBottom(spaceBefore);
		paragraphMarkFormat.SetHasBottom(hasLeftIndent);
		paragraphMarkFormat.SetTop(spaceAfter);
		paragraphMarkFormat.SetHasTop(hasRightIndent);

		Point2D3 actualFormat = paragraphMarkFormat.WithX(default(LengthValue2), keepWithNext);
		// A complete format is added as four values in one call; otherwise SaveTo writes whatever
		// it holds.
		if (actualFormat.IsComplete())
		{
			builder.Add(actualFormat.GetLeft(), actualFormat.GetTop(), actualFormat.GetRight(), actualFormat.GetBottom());
		}
		else
		{
			actualFormat.SaveTo(builder);
		}

		return builder;
	}

	/// <summary>
	/// Unlike WriteParagraph, this appends into a caller-supplied builder. Italic, outline, strike
	/// and font size are emitted inside the loop, while the remaining flags are combined after it.
	/// </summary>
	internal static void WriteRun(PropertyBag4 paraProps, PropertyBag7 builder, bool isOuterDocumentBorder, FontNameResolver fontNameResolver, ColorStack colorStack, Theme theme, bool isStyleBased)
	{
		int paramId = 0;
		object param = null;
		FontFlagValue bold = FontFlagValue.NotSet;
		FontFlagValue italic = FontFlagValue.NotSet;
		FontFlagValue allCaps = FontFlagValue.NotSet;
		FontFlagValue smallCaps = FontFlagValue.NotSet;
		FontFlagValue hidden = FontFlagValue.NotSet;
		FontFlagValue strikedThrough = FontFlagValue.NotSet;
		FontFlagValue strikedThroughDouble = FontFlagValue.NotSet;
		ZenbeMex.Underline underline = ZenbeMex.Underline.None;
		bool underlinePresent = false;
		double size = 0;
		bool sizePresent = false;
		ColorValue color = null;
		ColorValue fontColor = null;
		string name = null;
		double position = 0;
		QyrKind vertAlign = QyrKind.Baseline;
		bool hasPosition = false;
		bool hasVertAlign = false;
		ZenbeMex.Border border = null;
		ZenbeMex.Shading shading = null;

		#region Collect and actualize attrs

		for (int i = 0; i < paraProps.GetCount(); i++)
		{
			paramId = paraProps.GetKeyAt(i);
			param = paraProps.GetValueAt(i);

			switch (paramId)
			{
				case 20:
					color = (ColorValue)param;
					continue;
				case 60:
					// Toggle keys are reduced to NotSet, Off or On by GetToggleState.
					bold = GetToggleState(param, paraProps, paramId, isOuterDocumentBorder);
					continue;
				case 70:
					italic = GetToggleState(param, paraProps, paramId, isOuterDocumentBorder);
					if (IsSet(italic))
					{
						builder.Add(StringTable.Get(1247207573), IsOn(italic) ? StringTable.Get(1247208813) : StringTable.Get(1247208837));
					}
					continue;
				case 80:
					strikedThrough = GetToggleState(param, paraProps, paramId, isOuterDocumentBorder);
					continue;
				case 90:
					allCaps = GetToggleState(param, paraProps, paramId, isOuterDocumentBorder);
					continue;
				case 110:
					FontFlagValue outlined = GetToggleState(param, paraProps, paramId, isOuterDocumentBorder);
					if (IsSet(outlined))
					{
						builder.Add(StringTable.Get(1247613012), IsOn(outlined) ? StringTable.Get(1247610566) : StringTable.Get(1247208837));
					}
					continue;
				case 120:
					FontFlagValue strikedThroughSingle = GetToggleState(param, paraProps, paramId, isOuterDocumentBorder);
					if (IsSet(strikedThroughSingle))
					{
						builder.Add(StringTable.Get(1247612050), IsOn(strikedThroughSingle) ? StringTable.Get(1247229595) : StringTable.Get(1247103498));
					}
					continue;
				case 130:
					// Key 130 is written only when it resolves to On; Off and NotSet write
					// nothing.
					if (IsOn(GetToggleState(param, paraProps, paramId, isOuterDocumentBorder)))
					{
						builder.Add(StringTable.Get(1247615198), StringTable.Get(1247103498));
					}
					continue;
				case 140:
					underline = (ZenbeMex.Underline)param;
					underlinePresent = true;
					continue;
				case 150:
					// A zero size is skipped unless outer.
					double fontSize = UnitConverter4.ToPoints((int)param);
					if (fontSize == 0 && isOuterDocumentBorder == false)
						continue;
					builder.Add(StringTable.Get(1247102994), fontSize, LengthUnit.Point);
					continue;
				case 160:
					fontColor = (ColorValue)param;
					continue;
				case 170:
					smallCaps = GetToggleState(param, paraProps, paramId, isOuterDocumentBorder);
					continue;
				case 180:
					hidden = GetToggleState(param, paraProps, paramId, isOuterDocumentBorder);
					continue;
				case 190:
					position = UnitConverter4.ToSignedPoints((int)param);
					hasPosition = true;
					continue;
				case 200:
					// Position and size both use signed conversion, so negative offsets survive.
					size = UnitConverter4.ToSignedPoints((int)param);
					sizePresent = true;
					continue;
				case 210:
					vertAlign = (QyrKind)param;
					hasVertAlign = true;
					continue;
				case 230:
					// The font name is resolved through the theme and used later together with the
					// bold and italic states.
					name = ThemeFontReference.Resolve(param, theme);
					continue;
				case 300:
					strikedThroughDouble = GetToggleState(param, paraProps, paramId, isOuterDocumentBorder);
					continue;
				case 360:
					border = (ZenbeMex.Border)param;
					if (border.IsNone())
						continue;
					BorderApplier.Apply(builder, border, isStyleBased);
					continue;
				case 370:
					shading = (ZenbeMex.Shading)param;
					continue;
			}
		}

		// Only a present position can be scaled. Scaling applies when the vertical alignment,
		// taken from this run or from key 210 of paraProps if absent, is not Baseline.
		bool dropPosition = false;
		if (hasPosition)
		{
			dropPosition = vertAlign != QyrKind.Baseline;
			if (hasVertAlign == false)
			{
				dropPosition = (QyrKind)paraProps.GetAttribute(210) != QyrKind.Baseline;
			}
		}

		if (hasPosition || dropPosition)
		{
			double postn = position;
			if (hasPosition == false)
			{
				postn = UnitConverter4.ToSignedPoints((int)paraProps.GetAttribute(190));
			}
			if (dropPosition)
				postn *= 2.0d / 3.0d;
			builder.Add(StringTable.Get(1247103544), postn, LengthUnit.Point);
		}

		// Bold, all caps, small caps and hidden share one output property. If any of them is On,
		// bold is forced On, which also affects the font-name lookup below.
		if (IsSet(bold) || IsSet(allCaps) || IsSet(smallCaps) || IsSet(hidden))
		{
			string capsStr = StringTable.Get(1247208837);
			if (IsOn(bold) || IsOn(allCaps) || IsOn(smallCaps) || IsOn(hidden))
			{
				bold = FontFlagValue.On;
				capsStr = StringTable.Get(1247208816);
			}
			builder.Add(StringTable.Get(1247207591), capsStr);
		}

		if (name != null)
			builder.Add(fontNameResolver.GetFontNames(name, IsOn(bold), IsOn(italic)));

		// Strike (either kind) and underline each add one symbol. An empty mask gets a third
		// symbol only for the outer case, and a still-empty mask is not written.
		bool charBorShdsPresent = IsSet(strikedThrough) || IsSet(strikedThroughDouble);
		if (underlinePresent || charBorShdsPresent)
		{
			DecorationSet borderBuilder = new DecorationSet();

			if (charBorShdsPresent)
			{
				if (IsOn(strikedThrough) || IsOn(strikedThroughDouble))
				{
					borderBuilder.Include(Value2.TextSymbol017);
				}
			}

			if (underline != ZenbeMex.Underline.None)
				borderBuilder.Include(Value2.TextSymbol015);

			if (borderBuilder.GetMask() == 0 && isOuterDocumentBorder)
				borderBuilder.Include(Value2.TextSymbol002);

			if (borderBuilder.GetMask() != 0)
				builder.Add(borderBuilder);
		}

		// An explicit size wins over vertical alignment. Subscript and superscript write named
		// values, and other alignments write a default only for the outer case.
		if (sizePresent)
		{
			if (size != 0 || isOuterDocumentBorder)
				builder.Add(StringTable.Get(1247612037), size, LengthUnit.Point);
		}
		else if (hasVertAlign)
		{
			switch (vertAlign)
			{
				case QyrKind.Subscript:
					builder.Add(StringTable.Get(1247612037), StringTable.Get(1247571635));
					break;
				case QyrKind.Superscript:
					builder.Add(StringTable.Get(1247612037), StringTable.Get(1247571655));
					break;
				default:
					if (isOuterDocumentBorder)
						builder.Add(StringTable.Get(1247612037), StringTable.Get(1246913992));
					break;
			}
		}

		if (fontColor != null)
			WriteFontColor(builder, colorStack.Resolve(fontColor), isOuterDocumentBorder);

		// A non-empty color excludes shading entirely. Even when the color is skipped as
		// DefaultTextColor, the shading branch is not reached.
		if (color != null && !color.IsEmpty())
		{
			if (color != ColorValue.DefaultTextColor || isOuterDocumentBorder)
				builder.Add(StringTable.Get(1247104974), color);
		}
		else if (shading != null && !shading.IsEmpty())
		{
			ShadingHelper2.Write(shading, builder);
		}

		#endregion
	}

	private static ZenbeMex.BorderType GetBorderType(int paramId)
	{
		// The four border keys each map to one side; any other key throws.
		switch (paramId)
		{
			case 1350: return ZenbeMex.BorderType.Top;
			case 1380: return ZenbeMex.BorderType.Right;
			case 1370: return ZenbeMex.BorderType.Bottom;
			case 1360: return ZenbeMex.BorderType.Left;
			default: throw new System.InvalidOperationException(StringTable.Get(1247165941));
		}
	}

	private static void WriteFontColor(PropertyBag7 builder, ColorValue fontColor, bool isOuterDocumentBorder)
	{
		if (fontColor != ColorValue.DefaultFontColor || isOuterDocumentBorder)
			builder.Add(StringTable.Get(1247139333), fontColor);
	}

	/// <summary>
	/// True gives On. Toggle gives On when paraProps is null or its stored value is null or False,
	/// and Off otherwise; for example, Toggle over a stored True gives Off. Any other value gives
	/// NotSet, except in the outer case, where it gives Off.
	/// </summary>
	private static FontFlagValue GetToggleState(object param, IItemStore paraProps, int paramId, bool isOuterDocumentBorder)
	{
		bool isActual = param == BoolValue.True;
		bool isToggle = param == BoolValue.Toggle;

		if ((isActual == false) && (isToggle == false) && isOuterDocumentBorder == false)
			return FontFlagValue.NotSet;

		bool paramFormat = isActual;
		if (isToggle == true)
		{
			if (paraProps == null)
			{
				paramFormat = true;
			}
			else
			{
				object key = paraProps.GetProperty(paramId);

				paramFormat = (key == null) || (key == BoolValue.False);
			}
		}

		if (paramFormat == false)
			return FontFlagValue.Off;

		return FontFlagValue.On;
	}

	private static bool IsSet(FontFlagValue value)
	{
		return value != FontFlagValue.NotSet;
	}

	private static bool IsOn(FontFlagValue value)
	{
		return value == FontFlagValue.On;
	}

	/// <summary>
	/// The percentage is rounded, so 1.5 lines gives 150. Exactly 100 writes a named value instead
	/// of a percentage, and callers in this type pass space as 0.
	/// </summary>
	private static void WriteLineSpacing(PropertyBag7 builder, double lines, double space)
	{
		double percent = Math.Round(lines * 100);
		if (percent == 100)
		{
			builder.Add(StringTable.Get(1247103116), StringTable.Get(1247208837));
		}
		else
		{
			builder.AddPercent(StringTable.Get(1247103116), percent);
		}
		if (space != 0)
		{
			builder.Add(StringTable.Get(1247103544), space, LengthUnit.Point);
		}
	}
}

/// <summary>
/// Loads an Xml configuration file of font substitution.
/// This class is used internally and is not intended to be used directly from your code.
/// </summary>
internal sealed class SettingsStore2
{
	#region Fields

	/// <summary>
	/// Maps a font name to an ordered list of alternatives. Load replaces the whole map, and
	/// FindFont tries the alternatives in list order.
	/// </summary>
	private StringKeyedDictionary<System.Collections.Generic.List<string>> alternatives = new StringKeyedDictionary<System.Collections.Generic.List<string>>(false);
	
	internal SettingsStore2()
	{
	}
	#endregion
		
	#region Loading config
	/// <summary>
	/// Load configuration settings.
	/// </summary>
	public static SettingsStore2 Load(System.IO.Stream stream)
	{
		// Reads each child of the root element. Each family group is handed to LoadFamilies, and
		// the filled map becomes the new store's field.
		BoolParser reader = new BoolParser(stream);
		StringKeyedDictionary<System.Collections.Generic.List<string>> fontAlternativeNames = new StringKeyedDictionary<System.Collections.Generic.List<string>>(false);

		while (reader.ReadWithin(StringTable.Get(1247144928)))
		{
			if (reader.GetName() == StringTable.Get(1247144959))
				LoadFamilies(reader, fontAlternativeNames);
		}

		return new SettingsStore2()
		{
			alternatives = fontAlternativeNames
		};
	}

	/// <summary>
	/// Load configuration settings for FaceNames.
	/// </summary>
	private static void LoadFamilies(BoolParser reader, StringKeyedDictionary<System.Collections.Generic.List<string>> fontAlternativeNames)
	{
		while (reader.ReadWithin(StringTable.Get(1247144959)))
		{
			// Elements with other names are skipped. Entries with no name text or no usable
			// alternatives are not stored.
			if (reader.GetName() != StringTable.Get(1247144896))
				continue;

			string fontName = reader.GetAttribute(StringTable.Get(1247144893), string.Empty);
			System.Collections.Generic.List<string> alternativeNames = ParseNames(reader.GetAttribute(StringTable.Get(1247144866), string.Empty));

			if (StringHelper.HasText(fontName) && (alternativeNames.Count > 0))
			{
				fontAlternativeNames.Add(fontName, alternativeNames);
			}
		}
	}

	/// <summary>
	/// Parse the string value of alternativeNames attribute
	/// </summary>
	private static System.Collections.Generic.List<string> ParseNames(string value)
	{
		System.Collections.Generic.List<string> alternativeNames = new System.Collections.Generic.List<string>();

		// Splits on commas, drops pieces that fail HasText and trims the rest. For example,
		// "Arial, Tahoma" gives Arial and Tahoma.
		foreach (string font in value.Split(new char[] { ',' }))
		{
			if (StringHelper.HasText(font))
				alternativeNames.Add(font.Trim());
		}

		return alternativeNames;
	}

	/// <summary>
	/// Gets the default instance of the FontSubstitutions.
	/// </summary>
	public static SettingsStore2 LoadDefault()
	{
		// Each loader opens its own embedded resource and disposes the stream after parsing.
		using (System.IO.Stream stream = CultureCatalog.OpenResource(StringTable.Get(1247144852)))
		{
			return Load(stream);
		}
	}
	
	public static SettingsStore2 LoadFallback()
	{
		using (System.IO.Stream stream = CultureCatalog.OpenResource(StringTable.Get(1247144804)))
		{
			return Load(stream);
		}
	}

	public static SettingsStore2 LoadBuiltIn()
	{
		using (System.IO.Stream stream = CultureCatalog.OpenResource(StringTable.Get(1247144746)))
		{
			return Load(stream);
		}
	}
	#endregion

	#region Saving config

	/// <summary>
	/// This method is not intended to be used directly from your code.
	/// </summary>
	public void Save(System.IO.Stream stream)
	{
		// Writes the same root, group, entry and attribute names that Load reads. Fonts with null
		// or empty lists are omitted.
		XmlDocumentWriter writer = new XmlDocumentWriter(stream, true);
		writer.WriteRootStart(StringTable.Get(1247144928));

		writer.WriteAttribute(StringTable.Get(1247149411), StringTable.Get(1247149407));
		writer.WriteStartElement(StringTable.Get(1247144959));

		foreach (string fontName in alternatives.Keys())
		{
			System.Collections.Generic.List<string> alternativeNames = alternatives[fontName];
			if ((alternativeNames == null) || (alternativeNames.Count == 0))
				continue;

			writer.WriteStartElement(StringTable.Get(1247144896));
			writer.WriteAttribute(StringTable.Get(1247144893), fontName);
			writer.WriteAttribute(StringTable.Get(1247144866), JoinNames(alternativeNames));
			writer.EndElement();
		}

		writer.EndElement();
		writer.FinishDocument();
	}

	private static string JoinNames(System.Collections.Generic.List<string> list)
	{
		// Save calls this only with non-empty lists. Each item is followed by the separator, then
		// the last two characters are removed.
		System.Text.StringBuilder builder = new System.Text.StringBuilder();
		foreach (string item in list)
		{
			builder.Append(item);
			builder.Append(StringTable.Get(1247083913));
		}
		builder.Length -= 2;
		return builder.ToString();
	}
	#endregion

	#region Methods
	/// <summary>
	/// Gets the list of replacement fonts to be used for this font.
	/// </summary>
	public System.Collections.Generic.IEnumerable<string> GetValues(string fontName)
	{
		if (StringHelper.HasText(fontName) == false)
			return null;

		// Returns the stored list object itself, so changes to it affect the store.
		return alternatives[fontName];
	}

	/// <summary>
	/// Adds a new font to font alternative mapping collection and assigns replacements.
	/// </summary>
	public void SetValues(string fontName, string[] replacement)
	{
		if (StringHelper.HasText(fontName) == false)
			return;

		// Removing first means a null or empty replacement clears the font's entry.
		alternatives.Remove(fontName);

		if (replacement == null)
			return;

		System.Collections.Generic.List<string> alternativeNames = new System.Collections.Generic.List<string>();
		foreach (string item in replacement)
		{
			alternativeNames.Add(item);
		}

		if (alternativeNames.Count > 0)
		{
			alternatives.Add(fontName, alternativeNames);
		}
	}

	/// <summary>
	/// Sets specified fonts to be alternatives for a specific font.
	/// </summary>
	public void AddValues(string fontName, string[] replacement)
	{
		if (StringHelper.HasText(fontName) == false)
			return;

		if (replacement == null)
			return;

		// Merges into the existing list in place when one exists. The entry is removed if the
		// merged list ends up empty.
		System.Collections.Generic.List<string> alternativeNames = MergeNames(alternatives[fontName], replacement);
		if (alternativeNames.Count > 0)
		{
			alternatives[fontName] = alternativeNames;
		}
		else
		{
			alternatives.Remove(fontName);
		}
	}

	private static System.Collections.Generic.List<string> MergeNames(System.Collections.Generic.List<string> list, string[] alternativeNames)
	{
		System.Collections.Generic.List<string> listOrNew = list == null ? new System.Collections.Generic.List<string>() : list;

		foreach (string alternativeName in alternativeNames)
		{
			// Contains also checks names added earlier in this loop, so duplicates inside the
			// replacement array are also dropped.
			if (listOrNew.Contains(alternativeName) == false)
			{
				listOrNew.Add(alternativeName);
			}
		}

		return listOrNew;
	}

	/// <summary>
	/// Finds the installed font that best matches the given fontName, fontStyle and fontGgt parameters.
	/// If the original font with specified style is not actually installed but alternative fonts do,
	/// the alternative font will be used.
	/// </summary>
	/// <returns>Returns null if no alternative font can be found.</returns>
	public TextRunProperties FindFont(string fontName, System.Drawing.FontStyle fontStyle, string fontGgt, FontStore faceNameMap)
	{
		// Tries the primary name first, then fontGgt, and returns null when neither has an
		// installed alternative.
		TextRunProperties font = FindFont(fontName, fontStyle, faceNameMap);
		if (font == null && StringHelper.HasText(fontGgt))
		{
			font = FindFont(fontGgt, fontStyle, faceNameMap);
		}
		return font;
	}

	private TextRunProperties FindFont(string fontName, System.Drawing.FontStyle fontStyle, FontStore faceNameMap)
	{
		if (StringHelper.HasText(fontName) == false)
			return null;
		// Looks up the exact name, then the trimmed name if it differs. Only the alternatives are
		// passed to faceNameMap.Find, never the requested name itself, and the first non-null
		// match wins.
		System.Collections.Generic.List<string> alternativeNames = alternatives[fontName];
		if (alternativeNames == null)
		{
			string normalizedFontName = fontName.Trim();
			if ((normalizedFontName.Equals(fontName) == false) && StringHelper.HasText(normalizedFontName))
				alternativeNames = alternatives[normalizedFontName];
		}
		if (alternativeNames != null)
		{
			foreach (string alternativeName in alternativeNames)
			{
				TextRunProperties alternativeFont = faceNameMap.Find(alternativeName, fontStyle);
				if (alternativeFont != null)
					return alternativeFont;
			}
		}
		return null;
	}
	#endregion
}
