/*
 * Manages the text and font of a title: the ChartItem constructor tags it ChartTitle, and the
 * DocumentSource constructor tags it AxisTitle and keeps the source. Text comes from ResolveText,
 * and GetText adds a fallback for an empty chart title in default mode. Refresh sets kfc to the
 * formatter all layout entries agree on, or else to a font built by ApplyLayout from the chart's
 * base font. SetForced also sets Modified, and CopyFrom carries autoLayout, forced and Modified.
 */
using System.Drawing;

internal sealed class TextEditor : ShapeTextFormat
{
	[Tracked]
	internal DocumentSource SourceControl;

	private bool forced;

	internal bool Modified;

	internal RenderMode2 Orientation = RenderMode2.Auto;

	internal DiagonalDirection Placement = DiagonalDirection.Down;

	private bool autoLayout = true;

	internal TextEditor(ChartItem item)
		: base(item)
	{
		kfm(ChartKind.ChartTitle);
	}

	internal TextEditor(DocumentSource source)
		: base(source.akdb())
	{
		SourceControl = source;
		kfm(ChartKind.AxisTitle);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override string GetText()
	{
		// Outside default mode the resolved text is returned even when empty.
		string text = ResolveText();
		if (!IsDefault())
		{
			return text;
		}
		if (!string.IsNullOrEmpty(text))
		{
			return text;
		}
		if (kfu() == ChartKind.ChartTitle)
		{
			// With exactly one entry in kft().bwqm() and bwse() false, the text comes from that
			// entry; otherwise from a chain on the chart.
			if (kft().bwqm().Count == 1 && !kft().bwse())
			{
				return kft().bwqm()[0].avve();
			}
			return kft().bwqf().onn.bcwg().apni().bsns().aueh().tcz();
		}
		if (kfu() == ChartKind.AxisTitle)
		{
			kft().bwqf().onn.bcwg().apni().bsns().aueh().tdd();
			return text;
		}
		return text;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override void SetText(string value)
	{
		ApplyText(value);
	}

	public bool HasValue()
	{
		if (isNull)
		{
			return false;
		}
		string value = ResolveText();
		// In default mode empty text still counts as a value.
		if (!IsDefault() && (value == null || value == string.Empty))
		{
			return false;
		}
		return true;
	}

	public void SetHasValue(bool value)
	{
		if (value)
		{
			isNull = false;
			string text = ResolveText();
			if (text == null || text == string.Empty)
			{
				// Turning the value on with no text switches to default mode rather than leaving
				// nothing to show.
				AssignDefault(true);
			}
		}
		else
		{
			ApplyText(null);
		}
	}

	internal bool HasAnyText()
	{
		if (isNull)
		{
			return false;
		}
		// Default mode always counts; otherwise resolved or linked text must be non-empty.
		if (IsDefault())
		{
			return true;
		}
		string value = ResolveText();
		string text = GetLinkedText();
		if (string.IsNullOrEmpty(value) && string.IsNullOrEmpty(text))
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Starts from a copy of the item's base font. A title gets tih(true) unless the base sets
	/// Bold, and a size set on the base is scaled by 1.2 (10 becomes 12) before returning; with no
	/// base size it gets 18 and, for bwov() from 41 to 48, white unless the base sets Color.
	/// </summary>
	internal static void ApplyLayout(ChartItem item, FontSpec font, bool isTitle)
	{
		FontSpec baseFont = item.bwqt().kgc();
		font.tij(baseFont, null);
		font.tjr();
		int chartType;
		if (isTitle)
		{
			if (!item.bwqt().kgc().tig(BorderFlags3.Bold))
			{
				font.tih(true);
			}
			if (item.bwqt().kgc().tig(BorderFlags3.Size))
			{
				font.tit(item.bwqt().kgc().tjf() * 1.2);
				return;
			}
			chartType = item.bwov();
			font.tit(18.0);
			if (chartType >= 41 && chartType <= 48 && !item.bwqt().kgc().tig(BorderFlags3.Color))
			{
				font.tij(new CellColor(true, ColorModel.Rgb, Color.White.ToArgb()));
			}
			return;
		}
		// Axis titles keep the base size unscaled and turn white for bwov() 41 to 48 whatever the
		// base color.
		if (!item.bwqt().kgc().tig(BorderFlags3.Bold))
		{
			font.tih(true);
		}
		if (item.bwqt().kgc().tig(BorderFlags3.Size))
		{
			font.tit(item.bwqt().kgc().tjf());
		}
		chartType = item.bwov();
		if (chartType >= 41 && chartType <= 48)
		{
			font.tij(new CellColor(true, ColorModel.Rgb, Color.White.ToArgb()));
		}
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override int MinimumValue()
	{
		return kgw();
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override void SetMinimumValue(int value)
	{
		kfo(value);
		kfn(true);
		kgq(false);
		kfs(false);
		kgs(true);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override int MaximumValue()
	{
		return kgz();
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override void SetMaximumValue(int value)
	{
		kfq(value);
		kfo(true);
		kgq(false);
		kgr(false);
		kgs(true);
	}

	internal void CopyFrom(TextEditor other, CopyContext context)
	{
		CopyFrom((ShapeTextFormat)other, context);
		autoLayout = other.autoLayout;
		forced = other.forced;
		Modified = other.Modified;
	}

	internal bool IsUnavailable()
	{
		// Returns false only when kfw().avai() is false and kfy().bntt() is Hidden.
		if (kfw().avai())
		{
			return true;
		}
		if (kfy().bntt() == AccessKind.Hidden)
		{
			return false;
		}
		return true;
	}

	public bool IsForced()
	{
		return forced;
	}

	public void SetForced(bool value)
	{
		forced = value;
		Modified = true;
	}

	internal bool IsAutoLayout()
	{
		return autoLayout;
	}

	internal void SetAutoLayout(bool value)
	{
		autoLayout = value;
	}

	public LayoutCell[] ToItemArray()
	{
		// A null list gives an empty array; every entry must be a LayoutCell or the cast throws.
		if (entries == null)
		{
			return new LayoutCell[0];
		}
		LayoutCell[] array = new LayoutCell[entries.Count];
		for (int i = 0; i < entries.Count; i++)
		{
			LayoutCell cell = (LayoutCell)entries[i];
			array[i] = cell;
		}
		return array;
	}

	internal override bool Refresh()
	{
		// A font shared by all entries wins; otherwise the font is rebuilt as a title when
		// SourceControl is null, that is, when built from a ChartItem, and kgh() is merged on top.
		FontSpec font = GetCommonSelection();
		if (font != null)
		{
			kfc = font;
		}
		else
		{
			ApplyLayout(kft(), kfc, SourceControl == null);
			FontSpec extra = kgh();
			if (extra != null)
			{
				kfc.tij(extra, null);
			}
		}
		return true;
	}

	/// <summary>
	/// Null for no entries or when any entry's formatter fails tjc against the first one's; the
	/// loop also compares the first with itself.
	/// </summary>
	internal FontSpec GetCommonSelection()
	{
		if (GetEntries() == null || GetEntries().Count == 0)
		{
			return null;
		}
		if (GetEntries().Count == 1)
		{
			return ((LayoutCell)GetEntries()[0]).GetFormatter();
		}
		FontSpec font = ((LayoutCell)GetEntries()[0]).GetFormatter();
		for (int i = 0; i < GetEntries().Count; i++)
		{
			LayoutCell cell = (LayoutCell)GetEntries()[i];
			if (!font.tjc(cell.GetFormatter()))
			{
				return null;
			}
		}
		return font;
	}
}
