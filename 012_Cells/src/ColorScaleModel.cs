/// <summary>
/// Holds the color-scale settings for a cell owner: a palette, a fixed rule list of percent
/// thresholds, optional custom entries, and display flags. The constructor leaves the rule list
/// empty. Create goes through SetPalette, so the rules match the default palette. SetPalette
/// discards custom entries and rebuilds the rules when ColorCodec.agrl reports a different count
/// than the current rule count. GetItems lazily builds one entry per rule from the palette, and
/// GetPalette reports CustomSet whenever entries exist.
/// </summary>
internal sealed class ColorScaleModel
{
	[TrackedAttribute]
	internal readonly Cell4 Owner;

	/// <summary>
	/// Assigning this default builds no rules; only SetPalette brings the rule count into line with
	/// the palette.
	/// </summary>
	internal ColorPalette2 Palette = ColorPalette2.TrafficLights31;

	internal bool ShowValues;

	private bool autoScale = true;

	private bool reversed = true;

	/// <summary>
	/// Stays null until GetItems builds it or CopyFrom copies a non-empty source; HasItems treats
	/// null and empty alike.
	/// </summary>
	internal EntryCollection9 Items;

	private RuleCollection rules;

	internal ColorScaleModel(Cell4 owner)
	{
		Owner = owner;
		rules = new RuleCollection(owner);
		rules.isFixed = true;
	}

	internal void CopyFrom(ColorScaleModel source, CopyContext copyContext)
	{
		autoScale = source.autoScale;
		reversed = source.reversed;
		ShowValues = source.ShowValues;
		Palette = source.Palette;
		rules.CopyFrom(source.rules, copyContext);
		// Items is replaced only when the source has entries; otherwise this instance keeps
		// whatever Items it already had.
		if (source.Items != null && source.Items.Count > 0)
		{
			Items = new EntryCollection9();
			Items.AppendAll(source.Items);
		}
	}

	internal static ColorScaleModel Create(Cell4 owner)
	{
		ColorScaleModel result = new ColorScaleModel(owner);
		result.SetPalette(ColorPalette2.TrafficLights31);
		return result;
	}

	public EntryCollection9 GetItems()
	{
		if (Items == null)
		{
			// One entry per existing rule, indexed in order; with 3 rules the entries are
			// (Palette, 0), (Palette, 1) and (Palette, 2).
			int count = rules.Count;
			Items = new EntryCollection9();
			for (int i = 0; i < count; i++)
			{
				CollectionEntry entry = new CollectionEntry(Palette, i);
				Items.AddItem(entry);
			}
		}
		return Items;
	}

	/// <summary>
	/// Spreads thresholds evenly from 0 percent: 3 gives 0, 33, 67; 4 gives 0, 25, 50, 75; 5 gives
	/// 0, 20, 40, 60, 80. Any other count adds nothing, which leaves the rules empty after
	/// SetPalette clears them.
	/// </summary>
	private void AddDefaultRules(int count)
	{
		if (count == 3)
		{
			rules.AddEntry(new ConditionalRule(Owner, BorderStyle6.Percent, 0));
			rules.AddEntry(new ConditionalRule(Owner, BorderStyle6.Percent, 33));
			rules.AddEntry(new ConditionalRule(Owner, BorderStyle6.Percent, 67));
		}
		else
		{
			if (count == 4)
			{
				rules.AddEntry(new ConditionalRule(Owner, BorderStyle6.Percent, 0));
				rules.AddEntry(new ConditionalRule(Owner, BorderStyle6.Percent, 25));
				rules.AddEntry(new ConditionalRule(Owner, BorderStyle6.Percent, 50));
				rules.AddEntry(new ConditionalRule(Owner, BorderStyle6.Percent, 75));
				return;
			}
			if (count == 5)
			{
				rules.AddEntry(new ConditionalRule(Owner, BorderStyle6.Percent, 0));
				rules.AddEntry(new ConditionalRule(Owner, BorderStyle6.Percent, 20));
				rules.AddEntry(new ConditionalRule(Owner, BorderStyle6.Percent, 40));
				rules.AddEntry(new ConditionalRule(Owner, BorderStyle6.Percent, 60));
				rules.AddEntry(new ConditionalRule(Owner, BorderStyle6.Percent, 80));
			}
		}
	}

	public RuleCollection GetGradient()
	{
		return rules;
	}

	public ColorPalette2 GetPalette()
	{
		// Custom entries take precedence: once Items holds any entry, the stored Palette is not
		// reported.
		if (HasItems())
		{
			return ColorPalette2.CustomSet;
		}
		return Palette;
	}

	public void SetPalette(ColorPalette2 palette)
	{
		Palette = palette;
		Items = null;
		int num = ColorCodec.agrl(Palette);
		int count = rules.Count;
		try
		{
			// Rules are rebuilt only on a count change, so switching between two palettes for
			// which agrl returns 3 keeps the existing thresholds.
			if (count != num)
			{
				rules.Clear();
				AddDefaultRules(num);
			}
		}
		catch
		{
		}
	}

	public bool HasItems()
	{
		if (Items != null)
		{
			return Items.Count != 0;
		}
		return false;
	}

	/// <summary>
	/// Unlike SetPalette, this leaves Items and the rules untouched.
	/// </summary>
	internal void SetPaletteRaw(ColorPalette2 palette)
	{
		Palette = palette;
	}

	public bool GetAutoScale()
	{
		return autoScale;
	}

	public void SetAutoScale(bool value)
	{
		autoScale = value;
	}

	public bool GetShowValues()
	{
		return ShowValues;
	}

	public void SetShowValues(bool value)
	{
		ShowValues = value;
	}

	internal bool GetReversed()
	{
		return reversed;
	}

	internal void SetReversed(bool value)
	{
		reversed = value;
	}
}
