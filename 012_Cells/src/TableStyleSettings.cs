/*
 * Holds the layout, banding and style state for one styled object owned by an IndexCollection, and
 * turns it into a TextRun5 for drawing. Size fields are integers converted through
 * UnitConverter3's EMU helpers into points or pixels, and while RowStriped is true the setters for
 * columns and sizes ignore their input. Name, title, enabled, hidden, fill, lock and key text pass
 * straight through to the SettingsStore2. StyleValue may hold a SlicerStyle, a style name string
 * or a Block, and GetStyleDefinition resolves it to a Block from the owner's style cache,
 * overwriting the stored value. Source links the object to a HeaderSource2 whose reference list
 * AddItem, RemoveItem and RefreshSelection work on.
 */
using System;
using System.Collections.Generic;

internal sealed class TableStyleSettings
{
	/// <summary>
	/// Starts from a pooled string; CopyFrom overwrites it with the source's value.
	/// </summary>
	internal string Id = StringPool.Lookup(-187985852);

	internal string UniqueName;

	internal string StyleName;

	internal string Description;

	internal int BandSize;

	internal int Columns;

	internal bool IsBanded;

	internal bool RowStriped;

	internal int Weight;

	internal int Margin;

	internal int Height;

	internal int Padding;

	internal int Gap;

	internal int Offset;

	/// <summary>
	/// Read as inches: GetScaledWidth multiplies it by the DPI and GetWidthPoints by 72, so the
	/// default 0.1 gives 7.2 points, or 9.6 pixels at 96 DPI.
	/// </summary>
	internal double Width = 0.1;

	/// <summary>
	/// Same units as Width: 0.03 gives 2.16 points, or 2.88 pixels at 96 DPI. It is the gap between
	/// columns in BuildDrawingInfo.
	/// </summary>
	internal double Ratio = 0.03;

	/// <summary>
	/// Null, a SlicerStyle, a string or a Block. GetStyleDefinition replaces the first three with a
	/// Block, so the runtime type changes after the first resolution.
	/// </summary>
	internal object StyleValue;

	internal string ExtraName;

	internal int ExtraIndex;

	[Tracked]
	internal IndexCollection Owner;

	[Tracked]
	internal HeaderSource2 Source;

	/// <summary>
	/// Receives the pass-through properties; SetRowStriped and some pixel and point setters also
	/// write to it.
	/// </summary>
	internal SettingsStore2 Store;
	/// <summary>
	/// Initialize runs before the owner is assigned, so its defaults never depend on the owner.
	/// </summary>
	internal TableStyleSettings(IndexCollection owner, SettingsStore2 store)
	{
		Initialize();
		Owner = owner;
		Store = store;
	}

	/// <summary>
	/// Owner must be assigned before the store is built, because the store is created from the
	/// owner's table drawings.
	/// </summary>
	internal TableStyleSettings(IndexCollection owner)
	{
		Initialize();
		Owner = owner;
		Store = new SettingsStore2(Owner.GetTable().GetDrawings(), this);
	}

	/// <summary>
	/// Copies every scalar field, then rebinds the style and the cache to the target workbook. A
	/// style key that parses as a built-in style keeps that style. Otherwise the key is kept as a
	/// name, and the source's style definition is copied into the target only when the target has
	/// no style of that name. A null key copies StyleValue as it is.
	/// </summary>
	internal void CopyFrom(TableStyleSettings other, CopyContext context)
	{
		Id = other.Id;
		UniqueName = other.UniqueName;
		StyleName = other.StyleName;
		Description = other.Description;
		BandSize = other.BandSize;
		Columns = other.Columns;
		IsBanded = other.IsBanded;
		RowStriped = other.RowStriped;
		Weight = other.Weight;
		Margin = other.Margin;
		Height = other.Height;
		Padding = other.Padding;
		Gap = other.Gap;
		Offset = other.Offset;
		Width = other.Width;
		Ratio = other.Ratio;
		ExtraName = other.ExtraName;
		ExtraIndex = other.ExtraIndex;
		// Parsed before the null check, but the result is only used when the key is non-null.
		SlicerStyle slicerStyle = FontCodec.ParseStyle(other.GetStyleKey());
		if (other.GetStyleKey() != null)
		{
			if (slicerStyle != SlicerStyle.Custom)
			{
				StyleValue = slicerStyle;
			}
			else
			{
				StyleValue = other.GetStyleKey();
				Workbook3 sourceWorkbook = other.Owner.GetSchema();
				Workbook3 targetWorkbook = Owner.GetSchema();
				// A style is copied only when the source workbook has a definition under that name
				// and the target has none; an empty target collection skips the lookup.
				if (sourceWorkbook.GetTableStyles().Find(other.GetStyleDefinition().GetName()) != null && (targetWorkbook.GetTableStyles().Count == 0 || targetWorkbook.GetTableStyles().Find(other.GetStyleDefinition().GetName()) == null))
				{
					StyleValue = new Block(targetWorkbook.GetTableStyles(), other.GetStyleDefinition().GetName(), targetWorkbook.GetStyleCache());
					((Block)StyleValue).CopyFrom(other.GetStyleDefinition(), context);
					targetWorkbook.GetStyleCache().Add((Block)StyleValue);
				}
			}
		}
		else
		{
			StyleValue = other.StyleValue;
		}
		// The cache is resolved in the target schema, and this object is then registered in that
		// cache's settings list, so a copy always ends up attached to a cache.
		Source = Owner.GetSchema().GetSlicerCaches().GetOrAddItem(other.Source, other.Owner.GetTable(), context);
		Source.GetSettingsList().AddItem(this);
	}

	private void Initialize()
	{
		// These defaults are what a fresh instance holds until CopyFrom or the setters change
		// them; Weight feeds offsetX in BuildDrawingInfo.
		StyleValue = SlicerStyle.SlicerStyleLight1;
		IsBanded = true;
		RowStriped = false;
		Columns = 1;
		Weight = 241300;
	}

	/// <summary>
	/// Duplicates are detected by sheet id and cell name, not by object identity, so two graphic
	/// objects for the same cell add only one reference.
	/// </summary>
	public void AddItem(SheetGraphic graphic)
	{
		if (!ContainsItem(graphic))
		{
			Source.GetReferences().AppendNew(graphic);
		}
	}

	public void RemoveItem(SheetGraphic graphic)
	{
		// Passes the graphic straight to the reference list with no matching of its own.
		Source.GetReferences().RemoveEntry(graphic);
	}

	private bool ContainsItem(SheetGraphic graphic)
	{
		// An entry matches only when both its index equals the sheet id and its name equals the
		// cell name exactly (case-sensitive string Equals).
		int sheetId = graphic.GetSheet().sheetId;
		string text = graphic.GetCellName();
		EntryCollection2 references = Source.GetReferences();
		int count = references.Count;
		for (int i = 0; i < count; i++)
		{
			ReferenceSlot slot = references[i];
			if (sheetId == slot.GetIndex() && text.Equals(slot.GetName()))
			{
				return true;
			}
		}
		return false;
	}

	public string GetName()
	{
		return GetSettingsStore().GetName();
	}

	public void SetName(string value)
	{
		GetSettingsStore().SetName(value);
	}

	public string GetTitle()
	{
		return GetSettingsStore().GetTitle();
	}

	public void SetTitle(string value)
	{
		GetSettingsStore().SetTitle(value);
	}

	public bool GetEnabled()
	{
		return GetSettingsStore().GetEnabled();
	}

	public void SetEnabled(bool value)
	{
		GetSettingsStore().SetEnabled(value);
	}

	public bool GetHidden()
	{
		return GetSettingsStore().GetHidden();
	}

	public void SetHidden(bool value)
	{
		GetSettingsStore().SetHidden(value);
	}

	public Anchor GetFill()
	{
		return GetSettingsStore().GetFill();
	}

	public void SetFill(Anchor value)
	{
		GetSettingsStore().SetFill(value);
	}

	public bool GetLocked()
	{
		return GetSettingsStore().GetFlag(SettingFlag.Locked);
	}

	public void SetLocked(bool value)
	{
		GetSettingsStore().SetFlag(SettingFlag.Locked, value);
	}

	public bool IsRowStriped()
	{
		return RowStriped;
	}

	/// <summary>
	/// Besides the field, both NoMove and NoResize store flags are set to the same value. While
	/// true, SetColumns and every size setter below become no-ops.
	/// </summary>
	public void SetRowStriped(bool value)
	{
		RowStriped = value;
		GetSettingsStore().SetFlag(SettingFlag.NoMove, value);
		GetSettingsStore().SetFlag(SettingFlag.NoResize, value);
	}

	/// <summary>
	/// Visits every graphic on every sheet of the Source's workbook. For each graphic referenced by
	/// Source, it calls UpdateAll on that graphic's own source once; the list stops a source shared
	/// by several graphics from updating twice. Nothing happens when Source is null.
	/// </summary>
	public void RefreshSelection()
	{
		List<EntryBase> list = null;
		if (Source != null)
		{
			EntryCollection2 references = Source.GetReferences();
			Workbook3 workbook = Source.GetWorkbook();
			list = new List<EntryBase>();
			foreach (Worksheet3 sheet in workbook)
			{
				foreach (SheetGraphic graphic in sheet.GetGraphics())
				{
					if (references.Find(graphic.GetCellName(), sheet.GetIndex()) != null)
					{
						bool flag = false;
						foreach (EntryBase entry in list)
						{
							if (entry == graphic.Source)
							{
								flag = true;
								break;
							}
						}
						if (!flag)
						{
							// The updating flag brackets the refresh on that graphic and is
							// cleared after UpdateAll returns.
							graphic.SetUpdating(true);
							graphic.Source.UpdateAll(true, true);
							graphic.SetUpdating(false);
							list.Add(graphic.Source);
						}
					}
				}
			}
		}
	}

	internal SettingsStore2 GetSettingsStore()
	{
		return Store;
	}

	public HeaderSource2 GetTable()
	{
		return Source;
	}

	/// <summary>
	/// A linear scan of the schema's slicer caches that returns the first one whose name equals
	/// StyleName, or null.
	/// </summary>
	internal HeaderSource2 FindTable()
	{
		ItemCollection13 caches = Owner.GetSchema().GetSlicerCaches();
		int count = caches.Count;
		HeaderSource2 source = null;
		for (int i = 0; i < count; i++)
		{
			source = caches[i];
			if (source.GetName().Equals(GetStyleName()))
			{
				return source;
			}
		}
		return null;
	}

	public Worksheet3 GetPartRef()
	{
		return Owner.GetTable();
	}

	/// <summary>
	/// Resolves StyleValue to a Block and caches it in place. Null becomes built-in Light1. A
	/// string is first looked up by name in the style cache. When not found, the text up to the
	/// first space is parsed as a built-in style; a string with no space, or with a leading space,
	/// gives Custom, and Custom falls back to Light1.
	/// </summary>
	internal Block GetStyleDefinition()
	{
		if (StyleValue is Block)
		{
			return (Block)StyleValue;
		}
		if (StyleValue == null)
		{
			StyleValue = Owner.GetSchema().GetStyleCache().GetBuiltIn(SlicerStyle.SlicerStyleLight1);
		}
		else if (StyleValue is string)
		{
			Block block = Owner.GetSchema().GetStyleCache().Find((string)StyleValue);
			if (block == null)
			{
				string text = (string)StyleValue;
				int num = text.IndexOf(' ');
				if (num > 0)
				{
					text = text.Substring(0, num);
				}
				// For example, a name not in the cache and without any space gives num of -1, so
				// style is Custom and then Light1.
				SlicerStyle style = ((num > 0) ? FontCodec.ParseStyle(text) : SlicerStyle.Custom);
				if (style == SlicerStyle.Custom)
				{
					style = SlicerStyle.SlicerStyleLight1;
				}
				StyleValue = Owner.GetSchema().GetStyleCache().GetBuiltIn(style);
			}
			else
			{
				StyleValue = block;
			}
		}
		// Covers values set directly through SetStyleKind or SetStyleKey as well as ones produced
		// above.
		if (StyleValue is SlicerStyle)
		{
			StyleValue = Owner.GetSchema().GetStyleCache().GetBuiltIn((SlicerStyle)StyleValue);
		}
		// After this returns StyleValue is a Block, so later GetStyleKind calls report Custom even
		// for a built-in style.
		return (Block)StyleValue;
	}

	public SlicerStyle GetStyleKind()
	{
		// A string is parsed again on every call, so an unknown name reports Custom.
		if (StyleValue is string)
		{
			return FontCodec.ParseStyle((string)StyleValue);
		}
		if (StyleValue is Block)
		{
			return SlicerStyle.Custom;
		}
		return (SlicerStyle)StyleValue;
	}

	public void SetStyleKind(SlicerStyle value)
	{
		StyleValue = value;
	}

	/// <summary>
	/// Gives the name of whatever StyleValue holds: the string itself, the built-in name of an enum
	/// value, or the Block's name.
	/// </summary>
	internal string GetStyleKey()
	{
		if (StyleValue == null)
		{
			return null;
		}
		if (StyleValue is string)
		{
			return (string)StyleValue;
		}
		if (StyleValue is SlicerStyle)
		{
			return FontCodec.GetStyleName((SlicerStyle)StyleValue);
		}
		return ((Block)StyleValue).GetName();
	}

	internal void SetStyleKey(string value)
	{
		// Recognised names are stored as the enum; other names stay as strings and are resolved
		// only when GetStyleDefinition runs.
		SlicerStyle style = FontCodec.ParseStyle(value);
		if (style != SlicerStyle.Custom)
		{
			StyleValue = style;
		}
		else
		{
			StyleValue = value;
		}
	}

	public string GetKeyText()
	{
		return GetSettingsStore().GetKeyText();
	}

	public void SetKeyText(string value)
	{
		GetSettingsStore().SetKeyText(value);
	}

	internal string GetStyleName()
	{
		return StyleName;
	}

	internal void SetStyleName(string value)
	{
		StyleName = value;
	}

	public string GetDescription()
	{
		return Description;
	}

	public void SetDescription(string value)
	{
		Description = value;
	}

	internal int GetBandSize()
	{
		return BandSize;
	}

	internal void SetBandSize(int value)
	{
		BandSize = value;
	}

	public bool GetBanded()
	{
		return IsBanded;
	}

	public void SetBanded(bool value)
	{
		IsBanded = value;
	}

	/// <summary>
	/// Fallback whole-table format used when the style has none: a white fill plus four border
	/// settings that share one pooled string.
	/// </summary>
	private CellFormat7 CreateDefaultFormat()
	{
		CellFormat7 format = new CellFormat7(GetPartRef().workbook);
		format.Apply(0, ColorModel.Rgb, 1, 0.0);
		format.Apply(System.Drawing.Color.White);
		format.Apply(3, StringPool.Lookup(-187867528), ColorModel.Rgb, 4, 0.0);
		format.Apply(4, StringPool.Lookup(-187867528), ColorModel.Rgb, 4, 0.0);
		format.Apply(5, StringPool.Lookup(-187867528), ColorModel.Rgb, 4, 0.0);
		format.Apply(0, StringPool.Lookup(-187867528), ColorModel.Rgb, 4, 0.0);
		return format;
	}

	/// <summary>
	/// Fills the drawing description: margins from the pixel height and padding, the background
	/// from the WholeTable part, the header only when banded, and one SymbolInfo per item of
	/// Source.
	/// </summary>
	internal TextRun5 BuildDrawingInfo()
	{
		TextRun5 info = new TextRun5();
		info.leftMargin = GetRoundedHeight();
		info.topMargin = GetRoundedPadding();
		info.width = (float)GetScaledWidth();
		Block block = GetStyleDefinition();
		info.background = block[Context3.WholeTable];
		if (info.background == null)
		{
			info.background = CreateDefaultFormat();
		}
		if (IsBanded)
		{
			info.isVisible = IsBanded;
			info.label = GetDescription();
			info.parent = block[Context3.HeaderRow];
			if (info.parent == null)
			{
				info.parent = new CellFormat7(GetPartRef().workbook);
			}
		}
		// Height left for items after both Width edges and the column gaps, split evenly. At 96
		// DPI with 100 px, Width 0.1 and 2 columns: 100 - 19.2 - 2.88 = 77.92, giving 38.96 per
		// column. The division is float, so Columns of 0 gives no exception.
		double num = (double)GetRoundedHeight() - GetScaledWidth() * 2.0 - (double)(GetColumns() - 1) * GetSpacing();
		info.scale = (float)num / (float)GetColumns();
		info.offsetX = GetRoundedWeight();
		info.depth = GetColumns();
		if (GetColumns() > 1)
		{
			// Spacing is only set when there is more than one column, since a single column has no
			// gap.
			info.spacing = (float)GetSpacing();
		}
		if (Source == null)
		{
			return info;
		}
		FontCollection items = Source.GetItems();
		if (items == null)
		{
			return info;
		}
		int count = items.Count();
		ArgumentState state = null;
		for (int i = 0; i < count; i++)
		{
			state = items[i];
			SymbolInfo symbol = new SymbolInfo();
			symbol.Name = state.GetDisplayText();
			// Marked items use the WithoutData parts and others the WithData parts; IsIncluded
			// picks Selected or Unselected within each pair.
			if (state.IsMarked())
			{
				symbol.Target = ((!state.IsIncluded()) ? block.GetFormat(PartKind.UnselectedWithoutData) : block.GetFormat(PartKind.SelectedWithoutData));
			}
			else
			{
				symbol.Target = ((!state.IsIncluded()) ? block.GetFormat(PartKind.UnselectedWithData) : block.GetFormat(PartKind.SelectedWithData));
			}
			// A part missing from the style gets an empty format, so every symbol has a non-null
			// Target.
			if (symbol.Target == null)
			{
				symbol.Target = new CellFormat7(GetPartRef().workbook);
			}
			info.children.Add(symbol);
		}
		return info;
	}

	internal double GetScaledWidth()
	{
		return Width * UnitConverter3.GetDpi();
	}

	internal uint GetWidthUnits()
	{
		// FontCodec converts the inch value to its own units.
		return FontCodec.ToUnits(Width);
	}

	internal double GetWidthPoints()
	{
		return Width * 72.0;
	}

	internal double GetSpacing()
	{
		return Ratio * UnitConverter3.GetDpi();
	}

	internal double GetSpacingUnits()
	{
		return FontCodec.ToUnits(Ratio);
	}

	internal double GetSpacingPoints()
	{
		return Ratio * 72.0;
	}

	public int GetColumns()
	{
		return Columns;
	}

	/// <summary>
	/// Ignored while RowStriped is true, as are all the size setters below.
	/// </summary>
	public void SetColumns(int value)
	{
		if (!RowStriped)
		{
			Columns = value;
		}
	}

	internal double GetGapPoints()
	{
		return UnitConverter3.EmuToPoints(Gap);
	}

	internal void SetGapPoints(double value)
	{
		if (!RowStriped)
		{
			Gap = UnitConverter3.PointsToEmu(value);
		}
	}

	internal int GetGap()
	{
		return Gap;
	}

	internal void SetGap(int value)
	{
		if (!RowStriped)
		{
			Gap = value;
		}
	}

	public int GetRoundedGap()
	{
		return UnitConverter3.EmuToPixels(Gap, UnitConverter3.GetDpi());
	}

	/// <summary>
	/// The field gets the EMU value converted from pixels at the current DPI, and the pixel value
	/// itself is also passed to the store.
	/// </summary>
	public void SetRoundedGap(int value)
	{
		if (!RowStriped)
		{
			Gap = UnitConverter3.PixelsToEmu(value, UnitConverter3.GetDpi());
			GetSettingsStore().SetRoundedGap(value);
		}
	}

	internal double GetOffsetPoints()
	{
		return UnitConverter3.EmuToPoints(Offset);
	}

	internal void SetOffsetPoints(double value)
	{
		if (!RowStriped)
		{
			Offset = UnitConverter3.PointsToEmu(value);
		}
	}

	internal int GetOffset()
	{
		return Offset;
	}

	internal void SetOffset(int value)
	{
		if (!RowStriped)
		{
			Offset = value;
		}
	}

	public int GetRoundedOffset()
	{
		return UnitConverter3.EmuToPixels(Offset, UnitConverter3.GetDpi());
	}

	/// <summary>
	/// Same pattern as SetRoundedGap: the field stores EMU and the store gets the pixel value.
	/// </summary>
	public void SetRoundedOffset(int value)
	{
		if (!RowStriped)
		{
			Offset = UnitConverter3.PixelsToEmu(value, UnitConverter3.GetDpi());
			GetSettingsStore().SetRoundedOffset(value);
		}
	}

	public double GetHeightPoints()
	{
		return UnitConverter3.EmuToPoints(Height);
	}

	/// <summary>
	/// The store receives the point value, while the field keeps the EMU conversion.
	/// </summary>
	public void SetHeightPoints(double value)
	{
		if (!RowStriped)
		{
			Height = UnitConverter3.PointsToEmu(value);
			GetSettingsStore().SetHeightPoints(value);
		}
	}

	internal int GetHeight()
	{
		return Height;
	}

	internal void SetHeight(int value)
	{
		if (!RowStriped)
		{
			Height = value;
		}
	}

	/// <summary>
	/// Feeds both leftMargin and the column scale in BuildDrawingInfo, so it depends on the DPI at
	/// call time.
	/// </summary>
	public int GetRoundedHeight()
	{
		return UnitConverter3.EmuToPixels(Height, UnitConverter3.GetDpi());
	}

	public void SetRoundedHeight(int value)
	{
		if (!RowStriped)
		{
			Height = UnitConverter3.PixelsToEmu(value, UnitConverter3.GetDpi());
			GetSettingsStore().SetRoundedHeight(value);
		}
	}

	public double GetPaddingPoints()
	{
		return UnitConverter3.EmuToPoints(Padding);
	}

	public void SetPaddingPoints(double value)
	{
		if (!RowStriped)
		{
			Padding = UnitConverter3.PointsToEmu(value);
			GetSettingsStore().SetPaddingPoints(value);
		}
	}

	internal int GetPadding()
	{
		return Padding;
	}

	internal void SetPadding(int value)
	{
		if (!RowStriped)
		{
			Padding = value;
		}
	}

	/// <summary>
	/// Feeds topMargin in BuildDrawingInfo.
	/// </summary>
	public int GetRoundedPadding()
	{
		return UnitConverter3.EmuToPixels(Padding, UnitConverter3.GetDpi());
	}

	public void SetRoundedPadding(int value)
	{
		if (!RowStriped)
		{
			Padding = UnitConverter3.PixelsToEmu(value, UnitConverter3.GetDpi());
			GetSettingsStore().SetRoundedPadding(value);
		}
	}

	internal int GetMargin()
	{
		return Margin;
	}

	internal void SetMargin(int value)
	{
		if (!RowStriped)
		{
			Margin = value;
		}
	}

	public int GetRoundedMargin()
	{
		return UnitConverter3.EmuToPixels(Margin, UnitConverter3.GetDpi());
	}

	/// <summary>
	/// Only the field changes here; the store is not given the pixel value.
	/// </summary>
	public void SetRoundedMargin(int value)
	{
		if (!RowStriped)
		{
			Margin = UnitConverter3.PixelsToEmu(value, UnitConverter3.GetDpi());
		}
	}

	public double GetMarginPoints()
	{
		return UnitConverter3.EmuToPoints(Margin);
	}

	public void SetMarginPoints(double value)
	{
		if (!RowStriped)
		{
			Margin = UnitConverter3.PointsToEmu(value);
		}
	}

	internal int GetWeight()
	{
		return Weight;
	}

	internal void SetWeight(int value)
	{
		if (!RowStriped)
		{
			Weight = value;
		}
	}

	/// <summary>
	/// Becomes offsetX in BuildDrawingInfo.
	/// </summary>
	public int GetRoundedWeight()
	{
		return UnitConverter3.EmuToPixels(Weight, UnitConverter3.GetDpi());
	}

	public void SetRoundedWeight(int value)
	{
		if (!RowStriped)
		{
			Weight = UnitConverter3.PixelsToEmu(value, UnitConverter3.GetDpi());
		}
	}

	public double GetWeightPoints()
	{
		return UnitConverter3.EmuToPoints(Weight);
	}

	public void SetWeightPoints(double value)
	{
		if (!RowStriped)
		{
			Weight = UnitConverter3.PointsToEmu(value);
		}
	}
}
