/// <summary>
/// Completes paragraph formatting. Shared properties are copied first. Spacing and indents then
/// come either from four named style values or from a spacing object supplied by the options. Last,
/// the outline level is taken from a heading tag and from a numeric property. Space before and
/// after pass through a helper with bounds 0 and 1584, and left indent is never written for list
/// items. The property-bag overload has no spacing step.
/// </summary>
internal sealed class ParagraphStyleApplier : ParagraphPropertiesApplier
{
	private readonly bool useExplicitSpacing;

	internal ParagraphStyleApplier(bool useExplicitSpacing, BorderFactory borderFactory) : base(borderFactory) => this.useExplicitSpacing = useExplicitSpacing;

	protected override void ApplyRemainingProperties(ZenbeMex.ParagraphFormat format, ConversionOptions2 options)
	{
		ParagraphFormatHelper.bbmi(options.euox(), format, false);
		Coordinate spacing;
		if (this.useExplicitSpacing)
		{
			// Each value falls back to 0.0 when the bag's result fails the helper test, and a
			// value is set on the coordinate only when it passes the second test.
			double spaceAfter = ParagraphStyleApplier.GetValueOrZero(options.euox(), StringTable2.Lookup(-2076441935));
			double spaceBefore = ParagraphStyleApplier.GetValueOrZero(options.euox(), StringTable2.Lookup(-2076441900));
			double leftIndent = ParagraphStyleApplier.GetValueOrZero(options.euox(), StringTable2.Lookup(-2076441875));
			double rightIndent = ParagraphStyleApplier.GetValueOrZero(options.euox(), StringTable2.Lookup(-2076441316));
			spacing = new Coordinate();
			if (!MathUtil.efpr(spaceAfter))
			{
				spacing.cjon(spaceAfter);
			}
			if (!MathUtil.efpr(spaceBefore))
			{
				spacing.cjoj(spaceBefore);
			}
			if (!MathUtil.efpr(leftIndent))
			{
				spacing.cjoi(leftIndent);
			}
			if (!MathUtil.efpr(rightIndent))
			{
				spacing.cjol(rightIndent);
			}
		}
		else
		{
			spacing = options.eupc().bbpl();
		}
		ParagraphStyleApplier.ApplySpacing(spacing, format, options.euof());
		ParagraphStyleApplier.ApplyOutlineLevel(format, options.euox(), options.eupd().aelj());
	}

	private static void ApplyOutlineLevel(ZenbeMex.ParagraphFormat format, PropertyBag5 properties, string tagName)
	{
		if ((tagName.Length == 2) && (tagName[0] == 'h'))
		{
			char c = tagName[1];
			if (c >= '1' && c <= '6')
			{
				// Tags h1 to h6 map to outline levels 0 to 5, so h3 gives 2. Any other tag,
				// including an empty one, leaves the level unchanged here.
				format.OutlineLevel=((ZenbeMex.OutlineLevel)((int)(c - '1')));
			}
		}
		double level = properties.fbed(StringTable2.Lookup(-2076440046));
		// A numeric property from 1 to 9 overrides the level taken from the tag. It is shifted
		// down by one and truncated, so 4.7 gives 3.
		if (!MathUtil.efpt(level) && level >= 1.0 && level <= 9.0)
		{
			format.OutlineLevel=((ZenbeMex.OutlineLevel)((int)(level - 1.0)));
		}
	}

	/// <summary>
	/// Passes an empty tag, so the outline level can come only from the numeric property.
	/// </summary>
	protected override void ApplyRemainingProperties(ZenbeMex.ParagraphFormat format, PropertyBag5 properties)
	{
		ParagraphFormatHelper.bbmi(properties, format, false);
		ParagraphStyleApplier.ApplyOutlineLevel(format, properties, string.Empty);
	}

	/// <summary>
	/// Gives callers a number in every case: the bag's value, or 0.0 when the helper test flags it.
	/// </summary>
	private static double GetValueOrZero(PropertyBag5 properties, string name)
	{
		double result = properties.fbdz(name);
		if (!MathUtil.efpt(result))
		{
			return result;
		}
		return 0.0;
	}

	private static void ApplySpacing(Coordinate spacing, ZenbeMex.ParagraphFormat format, LayoutContext5 context)
	{
		// The spacing is adjusted for the layout context and the paragraph's bidi flag before any
		// value is read from it.
		Coordinate adjusted = spacing.WithY(context, format.Bidi);
		// Each value is written when the adjusted coordinate marks it as set or when its number
		// passes the helper test.
		if (!format.IsListItem && (adjusted.cjoq() || !MathUtil.efpr(adjusted.cjop())))
		{
			format.LeftIndent=adjusted.cjop();
		}
		if (adjusted.cjom() || !MathUtil.efpr(adjusted.cjol()))
		{
			format.RightIndent=adjusted.cjol();
		}
		if (adjusted.cjok() || !MathUtil.efpr(adjusted.cjoj()))
		{
			// Space before and after are both passed through the helper with bounds 0 and 1584
			// before assignment.
			format.SpaceBefore=MathUtil.efpg(adjusted.cjoj(), 0.0, 1584.0);
		}
		if (adjusted.cjoo() || !MathUtil.efpr(adjusted.cjon()))
		{
			format.SpaceAfter=MathUtil.efpg(adjusted.cjon(), 0.0, 1584.0);
		}
	}
}
