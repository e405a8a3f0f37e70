/*
 * Lays out a group character stacked over or under its base. Base content and the character glyph
 * sit in two child items, ordered by the character position, and items added to this frame go into
 * the base.
 */
using ZenbeMex.Math;

internal sealed class StackedMathLayout : LayoutFrame
{
	private readonly GroupCharacterMath properties;

	private readonly CombiningMarkGlyph glyph;

	private readonly LayoutItem2 characterItem;

	private readonly LayoutItem2 baseItem;

	internal StackedMathLayout(MathContext context, OfficeMath math)
		: base(context, math)
	{
		properties = (GroupCharacterMath)math.GetProperties();
		baseItem = new LayoutItem2(context, math);
		characterItem = new LayoutItem2(context, math);
		if (properties.Position() == VerticalAlignment2.Bottom)
		{
			base.AddItem(baseItem);
			base.AddItem(characterItem);
		}
		else
		{
			base.AddItem(characterItem);
			base.AddItem(baseItem);
		}
		glyph = new CombiningMarkGlyph(context, properties.GroupCharacter(), math.GetArgument());
		characterItem.AddItem(glyph);
	}

	internal override void AddItem(LayoutItem2 item)
	{
		baseItem.AddItem(item);
	}

	internal override void ArrangeLayout()
	{
		// When position and style agree, each base child is measured and offset by
		// ScaleByFontSize(0.72f).
		if ((properties.Position() == VerticalAlignment2.Bottom && properties.Style() == DocumentViewType.Bottom) || (properties.Position() == VerticalAlignment2.Top && properties.Style() == DocumentViewType.Top))
		{
			foreach (LayoutItem2 item in baseItem.GetChildren())
			{
				item.Measure();
				item.SetOffset(this.ScaleByFontSize(0.72f));
			}
		}
		baseItem.Measure();
		// The base is measured first so the glyph can be stretched to its width before the
		// character item is measured.
		glyph.SetStrokeWidth(baseItem.GetSize().Width);
		characterItem.Measure();
		// Ascent depends on four position and style pairs; Top position with Bottom style, for
		// example, stacks the character height on the base ascent. Any other combination leaves
		// Ascent unchanged.
		if (properties.Position() == VerticalAlignment2.Top && properties.Style() == DocumentViewType.Top)
		{
			Ascent = characterItem.Ascent;
		}
		else if (properties.Position() == VerticalAlignment2.Top && properties.Style() == DocumentViewType.Bottom)
		{
			Ascent = characterItem.GetSize().Height + baseItem.Ascent;
		}
		else if (properties.Position() == VerticalAlignment2.Bottom && properties.Style() == DocumentViewType.Top)
		{
			Ascent = baseItem.Ascent;
		}
		else if (properties.Position() == VerticalAlignment2.Bottom && properties.Style() == DocumentViewType.Bottom)
		{
			Ascent = characterItem.Ascent + baseItem.GetSize().Height;
		}
		base.ArrangeLayout();
	}
}
