/*
 * Represents a TrueType font in one of two ways: built from scratch with a fresh table set and a
 * default glyph, or wrapped around a parsed table directory that RegisterTable fills in. Cached
 * naming fields (family, subfamily, full name and their locale tables) are kept in step with the
 * name table through OnNameChanged and the Set methods. Glyph lookups go to a lazily parsed
 * fallback font when the color table supplies one, and otherwise to the cmap table. RegisterGlyph
 * appends glyphs and updates offsets, counts and metrics together. Text layout runs substitutions
 * and positioning through AddGlyphSubstitutions and GlyphPositioner, and Build and CreateSubset
 * hand the font to a builder or a subsetter.
 */
using System;
using System.Collections.Generic;

internal class TrueTypeFont : DocumentBase
{

	private readonly FontHandleTable handleTable;
	private FontMetrics metrics;
	private FontFile fontFile;
	private FontDescriptor2 descriptor;
	private DocumentBase fallbackFont;
	/// <summary>
	/// Set once the fallback lookup has finished, whether or not a fallback font was found.
	/// </summary>
	private bool fallbackLoaded;
	private readonly object fallbackLock = new object();
	private string fullName;
	private string fontFamily;
	private string fontSubfamily;
	/// <summary>
	/// Style flags come from the subfamily name through DocumentBase.ParseOptions and are
	/// recomputed whenever the subfamily is set or changes.
	/// </summary>
	private FontFlags flags;
	/// <summary>
	/// Both locale tables are created lazily, each under its own lock, in GetLeftMargin and
	/// GetRightMargin. OnNameChanged, Header or Footer can replace them.
	/// </summary>
	private LocaleTable fullNames;
	private LocaleTable postScriptNames;
	private readonly object fullNamesLock = new object();
	private readonly object postScriptNamesLock = new object();
	/// <summary>
	/// When set, GetPageCount may take its glyph count from the fallback font if there is no max
	/// profile table.
	/// </summary>
	private bool useFallbackMetrics;
	/// <summary>
	/// Chooses the subsetting path in CreateSubset: TrueType uses TrueTypeHinter, and any other
	/// mode uses ContextualRecordHandler.
	/// </summary>
	private GlyphLayoutMode layoutMode;

	internal TrueTypeFont(TrueTypeFont source)
	{
	}

	/// <summary>
	/// Builds an empty font. Every table is created fresh and bound to this font before
	/// RegisterGlyph runs. The order matters because RegisterGlyph reads the tables reached through
	/// GetCmapTable, GetMaxProfile, GetGlyphOffsets, GetKerningTable and GetCffTable.
	/// </summary>
	internal TrueTypeFont()
	{
		handleTable = new FontHandleTable(this);
		fontFile = FontFile.Create();
		fontFile.SetPostTable(new ImageHeaderRecord2(fontFile, this));
		fontFile.GetPostTable().SetPadB(1);
		fontFile.SetKerningTable(new GlyphMetrics(fontFile, this));
		fontFile.SetCffTable(new PaletteRecord(fontFile, this));
		fontFile.SetMaxProfile(new CadRenderSettings(fontFile, this));
		fontFile.SetGsubTable(new Os2Table(fontFile, this));
		fontFile.SetNameTable(new FontNameTable(fontFile, this));
		// Subscribing keeps the cached family, subfamily and full-name fields in step with later
		// edits to the name table.
		fontFile.GetNameTable().AddNameChanged(new EventHandler(OnNameChanged));
		fontFile.SetVerticalMetrics(new PostTable(fontFile, this));
		fontFile.SetOs2Table(new BlockDirectory(fontFile, this));
		fontFile.SetGlyphOffsets(new LocaTable(fontFile, this));
		fontFile.SetCmapTable(new GlyphTable(fontFile, this));
		// The default glyph is registered before any other glyph. When GetGlyphByIndex(0) later
		// finds a glyph, the import methods start copying from index 1.
		Drawable defaultGlyph = FontUtilities.CreateDefaultGlyph(this);
		RegisterGlyph(defaultGlyph);
		fontFile.GetOs2Table().ApplyOffsetToBlocks(UInt16.MaxValue, 0u);
	}

	/// <summary>
	/// Wraps an already parsed table directory and attaches no name-change handler. RegisterTable
	/// attaches one when it installs a name table.
	/// </summary>
	internal TrueTypeFont(FontDescriptor2 fontDescriptor, FontFile file)
	{
		handleTable = new FontHandleTable(this);
		fontFile = file;
		descriptor = fontDescriptor;
		flags = FontFlags.Regular;
	}

	/// <summary>
	/// Refreshes the cached value for the changed name ID by reading it back from the name table,
	/// and ignores any ID outside the four handled here. The event args must be
	/// NameChangedEventArgs or the cast throws InvalidCastException.
	/// </summary>
	private void OnNameChanged(object sender, EventArgs e)
	{
		FontNameTable.NameChangedEventArgs args = (FontNameTable.NameChangedEventArgs)e;
		switch (args.ChangedNameId)
		{
		case FontNameTable.NameId.FontFamily:
			fontFamily = GetTableDirectory().GetNameTable().GetName(FontNameTable.NameId.FontFamily);
			break;
		case FontNameTable.NameId.FontSubfamily:
			fontSubfamily = GetTableDirectory().GetNameTable().GetName(FontNameTable.NameId.FontSubfamily);
			flags = DocumentBase.ParseOptions(fontSubfamily);
			break;
		case FontNameTable.NameId.FullName:
			fullName = GetTableDirectory().GetNameTable().GetName(FontNameTable.NameId.FullName);
			// A full-name change also rebuilds the locale table, replacing any lazily created one.
			fullNames = GetTableDirectory().GetNameTable().FindNames(FontNameTable.NameId.FullName);
			break;
		case FontNameTable.NameId.PostScriptName:
			// Only the locale table is cached for PostScript names; no single-string field holds
			// them.
			postScriptNames = GetTableDirectory().GetNameTable().FindNames(FontNameTable.NameId.PostScriptName);
			break;
		}
	}

	/// <summary>
	/// True whenever the shared provider is enabled; otherwise only fonts recognised by
	/// IsBuiltInFont are usable.
	/// </summary>
	internal bool IsUsable()
	{
		if (SharedProvider.GetProvider().IsEnabled())
		{
			return true;
		}
		return IsBuiltInFont();
	}

	/// <summary>
	/// Encoding data is the parent of the cmap table's container, read here and written in place by
	/// SetEncodingData.
	/// </summary>
	internal LayoutContext GetEncodingData()
	{
		return GetTableDirectory().GetCmapTable().GetContainer().GetParent();
	}

	internal void SetEncodingData(LayoutContext context)
	{
		GetTableDirectory().GetCmapTable().GetContainer().SetParent(context);
	}

	public override FontFormat GetSection()
	{
		return FontFormat.TTF;
	}

	public override string GetFooter()
	{
		return fontFamily;
	}

	public override void SetFooter(string value)
	{
		SetFontFamily(value, true);
	}

	/// <summary>
	/// Caches the name even when it is null. The name table is written only when it exists and the
	/// name is non-null, and markModified also flags the table as changed. SetFooter always passes
	/// true.
	/// </summary>
	internal void SetFontFamily(string name, bool markModified)
	{
		fontFamily = name;
		if (GetTableDirectory().GetNameTable() != null && name != null)
		{
			GetTableDirectory().GetNameTable().SetName(FontNameTable.NameId.FontFamily, fontFamily);
			if (markModified)
			{
				GetTableDirectory().GetNameTable().SetModified(true);
			}
		}
	}

	public override string GetTitle()
	{
		return fontSubfamily;
	}

	public override void SetTitle(string value)
	{
		SetFontSubfamily(value, true);
	}

	/// <summary>
	/// Follows the SetFontFamily rules, except that flags are recomputed from the new subfamily on
	/// every call, including a null one, before the name table is touched.
	/// </summary>
	internal void SetFontSubfamily(string name, bool markModified)
	{
		fontSubfamily = name;
		flags = DocumentBase.ParseOptions(fontSubfamily);
		if (GetTableDirectory().GetNameTable() != null && name != null)
		{
			GetTableDirectory().GetNameTable().SetName(FontNameTable.NameId.FontSubfamily, fontSubfamily);
			if (markModified)
			{
				GetTableDirectory().GetNameTable().SetModified(true);
			}
		}
	}

	public override FontFlags GetBody()
	{
		return flags;
	}

	public override string GetHeader()
	{
		return fullName;
	}

	public override void SetHeader(string value)
	{
		SetFullName(value, true);
	}

	/// <summary>
	/// Follows the SetFontFamily rules for the full name; this method does not itself touch the
	/// fullNames locale table.
	/// </summary>
	internal void SetFullName(string name, bool markModified)
	{
		fullName = name;
		if (GetTableDirectory().GetNameTable() != null && fullName != null)
		{
			GetTableDirectory().GetNameTable().SetName(FontNameTable.NameId.FullName, fullName);
			if (markModified)
			{
				GetTableDirectory().GetNameTable().SetModified(true);
			}
		}
	}

	/// <summary>
	/// Double-checked lazy creation: when no full-name table has been set, one is built from
	/// GetHeader, the cached full name.
	/// </summary>
	public override LocaleTable GetLeftMargin()
	{
		if (fullNames == null)
		{
			lock (fullNamesLock)
			{
				if (fullNames == null)
				{
					fullNames = new LocaleTable(GetHeader());
				}
			}
		}
		return fullNames;
	}

	/// <summary>
	/// Replaces the table directly; passing null makes the next GetLeftMargin rebuild it from the
	/// full name.
	/// </summary>
	internal override void Header(LocaleTable names)
	{
		fullNames = names;
	}

	/// <summary>
	/// Built lazily like GetLeftMargin and, when none has been set, also seeded from GetHeader, the
	/// full name.
	/// </summary>
	public override LocaleTable GetRightMargin()
	{
		if (postScriptNames == null)
		{
			lock (postScriptNamesLock)
			{
				if (postScriptNames == null)
				{
					postScriptNames = new LocaleTable(GetHeader());
				}
			}
		}
		return postScriptNames;
	}

	/// <summary>
	/// Passing null makes the next GetRightMargin rebuild the table.
	/// </summary>
	internal override void Footer(LocaleTable names)
	{
		postScriptNames = names;
	}

	/// <summary>
	/// Returns the glyph count held by the max profile table, which is its GetFlags value. Without
	/// that table, the count comes from the fallback font only when useFallbackMetrics is set, a
	/// color table exists and a fallback font loads; otherwise the result is 0.
	/// </summary>
	public override int GetPageCount()
	{
		if (GetTableDirectory().GetMaxProfile() == null)
		{
			if (useFallbackMetrics && GetTableDirectory().GetColorTable() != null && GetFallbackFont() != null)
			{
				return GetFallbackFont().GetPageCount();
			}
			return 0;
		}
		return GetTableDirectory().GetMaxProfile().GetFlags();
	}

	public virtual FontFile GetTableDirectory()
	{
		return fontFile;
	}

	internal virtual void SetTableDirectory(FontFile file)
	{
		fontFile = file;
	}

	/// <summary>
	/// Triggers the one-time fallback load, then returns the fallback font or null.
	/// </summary>
	public virtual DocumentBase GetFallbackFont()
	{
		EnsureFallbackFontLoaded();
		return fallbackFont;
	}

	/// <summary>
	/// True when the table from GetOs2Table holds at least one block under the key pair (3, 0).
	/// </summary>
	public bool HasCmapData()
	{
		return GetTableDirectory().GetOs2Table().GetBlocksByKey(3, 0).Length > 0;
	}

	/// <summary>
	/// Metrics are created on the first call without locking, unlike the locale tables and the
	/// fallback font.
	/// </summary>
	public override IGeometryCalculator GetStyle()
	{
		if (metrics == null)
		{
			metrics = new FontMetrics(this);
		}
		return metrics;
	}

	public override IHandleTable GetCreator()
	{
		return handleTable;
	}

	public override GlyphKind GetRoot()
	{
		return GlyphKind.Outline;
	}

	public override FontDescriptor2 GetFont()
	{
		return descriptor;
	}

	internal bool GetUseFallbackMetrics()
	{
		return useFallbackMetrics;
	}

	internal void SetUseFallbackMetrics(bool value)
	{
		useFallbackMetrics = value;
	}

	internal GlyphLayoutMode GetLayoutMode()
	{
		return layoutMode;
	}

	internal void SetLayoutMode(GlyphLayoutMode mode)
	{
		layoutMode = mode;
	}

	/// <summary>
	/// All three tables must exist. The horizontal header and the font header must also report
	/// CanUpdate, while the header table is only checked for presence.
	/// </summary>
	internal bool HasAllTables()
	{
		return fontFile.GetHorizontalHeader() != null && fontFile.GetHorizontalHeader().CanUpdate() && fontFile.GetFontHeader() != null && fontFile.GetFontHeader().CanUpdate() && fontFile.GetHeaderTable() != null;
	}

	internal static DocumentBase CreateEmpty()
	{
		TrueTypeFont font = new TrueTypeFont();
		return font;
	}

	/// <summary>
	/// Always starts from a new empty font, so the copy has its own fresh tables and default glyph.
	/// A source that is not a TrueTypeFont yields that empty font unchanged. Only table settings
	/// and names are transferred; glyphs and the glyph count are not copied.
	/// </summary>
	internal static DocumentBase CreateCopy(DocumentBase source, FlagHolder3 options)
	{
		TrueTypeFont copy = new TrueTypeFont();
		TrueTypeFont original = source as TrueTypeFont;
		if (original != null)
		{
			// With the options flag set, the encoding data is copied, along with the raw
			// decompressed bytes of three optional tables, into new tables owned by the copy. The
			// offset and length outputs are not used.
			if (options.GetFlag())
			{
				if (original.GetTableDirectory().GetPostTable() != null)
				{
					copy.SetEncodingData(original.GetTableDirectory().GetPostTable().GetContainer());
				}
				byte[] data;
				uint offset;
				uint length;
				if (original.GetTableDirectory().GetBaseTable() != null)
				{
					copy.GetTableDirectory().SetBaseTable(new WordBlock(copy.GetTableDirectory(), copy));
					original.GetTableDirectory().GetBaseTable().ReadDecompressedData(out data, out offset, out length);
					copy.GetTableDirectory().GetBaseTable().RawData = data;
				}
				if (original.GetTableDirectory().GetGposTable() != null)
				{
					copy.GetTableDirectory().SetGposTable(new ObjectWithPixels(copy.GetTableDirectory(), copy));
					original.GetTableDirectory().GetGposTable().ReadDecompressedData(out data, out offset, out length);
					copy.GetTableDirectory().GetGposTable().data = data;
				}
				if (original.GetTableDirectory().GetGdefTable() != null)
				{
					copy.GetTableDirectory().SetGdefTable(new LazyDataBlock(copy.GetTableDirectory(), copy));
					original.GetTableDirectory().GetGdefTable().ReadDecompressedData(out data, out offset, out length);
					copy.GetTableDirectory().GetGdefTable().data = data;
				}
			}
			// Only the original's tables need null checks, because the constructor created all of
			// the copy's tables.
			if (original.GetTableDirectory().GetMaxProfile() != null)
			{
				copy.GetTableDirectory().GetMaxProfile().SetLimit(original.GetTableDirectory().GetMaxProfile().GetLimit());
				copy.GetTableDirectory().GetMaxProfile().SetDepth(original.GetTableDirectory().GetMaxProfile().GetDepth());
				copy.GetTableDirectory().GetMaxProfile().SetPadding(original.GetTableDirectory().GetMaxProfile().GetPadding());
				copy.GetTableDirectory().GetMaxProfile().SetOffset(original.GetTableDirectory().GetMaxProfile().GetOffset());
				copy.GetTableDirectory().GetMaxProfile().SetSpacing(original.GetTableDirectory().GetMaxProfile().GetSpacing());
				copy.GetTableDirectory().GetMaxProfile().SetMode(original.GetTableDirectory().GetMaxProfile().GetMode());
			}
			if (original.GetTableDirectory().GetPostTable() != null)
			{
				copy.GetTableDirectory().GetPostTable().SetFlags(original.GetTableDirectory().GetPostTable().GetFlags());
				copy.GetTableDirectory().GetPostTable().SetReserved(original.GetTableDirectory().GetPostTable().GetReserved());
				copy.GetTableDirectory().GetPostTable().SetLeft(original.GetTableDirectory().GetPostTable().GetLeft());
				copy.GetTableDirectory().GetPostTable().SetTop(original.GetTableDirectory().GetPostTable().GetTop());
				copy.GetTableDirectory().GetPostTable().SetRight(original.GetTableDirectory().GetPostTable().GetRight());
				copy.GetTableDirectory().GetPostTable().SetBottom(original.GetTableDirectory().GetPostTable().GetBottom());
				copy.GetTableDirectory().GetPostTable().SetPadA(original.GetTableDirectory().GetPostTable().GetPadA());
				copy.GetTableDirectory().GetPostTable().SetUnitsPerEm(original.GetTableDirectory().GetPostTable().GetUnitsPerEm());
			}
			// The table from GetGsubTable is copied whole and its version set to 8. When the
			// original lacks that table, only the descent is seeded from the bottom value of the
			// original's GetPostTable table.
			if (original.GetTableDirectory().GetGsubTable() != null)
			{
				copy.GetTableDirectory().GetGsubTable().AssignFrom(original.GetTableDirectory().GetGsubTable());
				copy.GetTableDirectory().GetGsubTable().SetTableVersion(8);
			}
			else if (original.GetTableDirectory().GetPostTable() != null)
			{
				copy.GetTableDirectory().GetGsubTable().SetDescent(original.GetTableDirectory().GetPostTable().GetBottom());
			}
			if (original.GetTableDirectory().GetNameTable() != null)
			{
				CopyName(copy, original, FontNameTable.NameId.FontFamily);
				CopyName(copy, original, FontNameTable.NameId.FontSubfamily);
				CopyName(copy, original, FontNameTable.NameId.UniqueFontId);
				CopyName(copy, original, FontNameTable.NameId.FullName);
				CopyName(copy, original, FontNameTable.NameId.Version);
				CopyName(copy, original, FontNameTable.NameId.PostScriptName);
			}
		}
		return copy;
	}

	/// <summary>
	/// Skips null names, so the target keeps whatever it already holds for that ID.
	/// </summary>
	private static void CopyName(TrueTypeFont target, TrueTypeFont source, FontNameTable.NameId nameId)
	{
		string name = source.GetTableDirectory().GetNameTable().GetName(nameId);
		if (name != null)
		{
			target.GetTableDirectory().GetNameTable().SetName(nameId, name);
		}
	}

	/// <summary>
	/// Each call returns a new ChangeTrackingWrapper over this font.
	/// </summary>
	internal override IDualCollection ResolveContext()
	{
		return new ChangeTrackingWrapper(this);
	}

	/// <summary>
	/// Registers the components of a composite glyph first, recursively, so their entries exist
	/// before the composite itself. A glyph that is already known returns its existing index. A new
	/// glyph's index is the glyph count before registration. Example: with count 1 and offsets [0,
	/// 40], a 24-byte glyph returns 1, the offsets become [0, 40, 64] and the count becomes 2.
	/// </summary>
	internal ushort RegisterGlyph(Drawable glyph)
	{
		if (glyph is CompositeGlyph)
		{
			CompositeGlyph composite = (CompositeGlyph)glyph;
			foreach (GlyphComponent component in composite.GetComponents())
			{
				RegisterGlyph(component.GetGlyph());
			}
		}

		if (GetTableDirectory().GetCmapTable().HasGlyph(glyph))
		{
			return GetTableDirectory().GetCmapTable().GetGlyphIndex(glyph);
		}
		if (GetTableDirectory().GetCmapTable() == null)
		{
			return 0;
		}
		ushort glyphIndex = GetTableDirectory().GetMaxProfile().GetFlags();
		byte[] glyphData;
		bool added;
		GetTableDirectory().GetCmapTable().SerializeGlyph(glyph, out glyphData, out added);
		// The offsets list must start with 0 so that each glyph's end offset can be derived from
		// the last entry.
		if (GetTableDirectory().GetGlyphOffsets().GetOffsets().Count == 0)
		{
			GetTableDirectory().GetGlyphOffsets().GetOffsets().Add(0u);
		}
		// Only an added glyph grows these together: the offsets list, the kerning-table count, the
		// CFF-table entries, the glyph count and the registry counter. When the serializer reports
		// nothing added, the current count is still returned and no table changes.
		if (added)
		{
			uint lastOffset = GetTableDirectory().GetGlyphOffsets().GetOffsets()[GetTableDirectory().GetGlyphOffsets().GetOffsets().Count - 1];
			GetTableDirectory().GetGlyphOffsets().GetOffsets().Add((uint)(lastOffset + glyphData.Length));
			GlyphMetrics kerning = GetTableDirectory().GetKerningTable();
			kerning.SetFlags((ushort)(kerning.GetFlags() + 1));
			GetTableDirectory().GetCffTable().GetEntries().Add(new PaletteRecord.PaletteEntry((ushort)glyph.GetX(), (short)glyph.GetMinX()));
			CadRenderSettings maxProfile = GetTableDirectory().GetMaxProfile();
			ushort glyphCount = maxProfile.GetFlags();
			maxProfile.SetFlags((ushort)(glyphCount + 1));
			registry.IncrementAdded(1);
		}

		return glyphIndex;
	}

	/// <summary>
	/// Copies every non-null source glyph in index order through RegisterGlyph and returns how many
	/// were registered. The count is a ushort, so more than 65535 imports wrap around.
	/// </summary>
	internal ushort ImportGlyphs(DocumentBase source)
	{
		ushort imported = 0;
		Dictionary<uint, string> dictionary = new Dictionary<uint, string>();
		uint start = 0u;
		// When this font reports glyphs and already has a glyph at index 0, the source's glyph 0
		// is skipped.
		if (GetPageCount() > 0 && GetGlyphByIndex(0u) != null)
		{
			start = 1u;
		}
		for (uint index = start; index < source.GetPageCount(); index++)
		{
			UIntValue key = new UIntValue(index);
			Drawable glyph = source.Find(key);
			if (glyph == null)
			{
				continue;
			}
			// Components that refer to a later index are added to the cmap table ahead of time,
			// and the keys returned are remembered, each index at most once. Nested composites are
			// not walked here, unlike in CollectCompositeComponents.
			if (glyph is CompositeGlyph)
			{
				CompositeGlyph composite = glyph as CompositeGlyph;
				foreach (GlyphComponent component in composite.GetComponents())
				{
					uint componentIndex = ((UIntValue)component.GetGlyph().GetStyle().GetId()).GetValue();
					if (componentIndex > index && !dictionary.ContainsKey(componentIndex))
					{
						dictionary.Add(componentIndex, GetTableDirectory().GetCmapTable().AddGlyph(component.GetGlyph()));
					}
				}
			}
			// When the loop reaches a remembered index, that early entry is removed before the
			// glyph is registered in the normal way.
			if (dictionary.ContainsKey(index))
			{
				GetTableDirectory().GetCmapTable().RemoveGlyph(dictionary[index]);
				dictionary.Remove(index);
			}
			RegisterGlyph(glyph);
			imported++;
		}

		return imported;
	}

	/// <summary>
	/// Same procedure as ImportGlyphs, but reads from an index mapper and follows nested composites
	/// through CollectCompositeComponents.
	/// </summary>
	internal ushort ImportGlyphsFrom(ObjectIndexMapper source)
	{
		ushort imported = 0;
		Dictionary<uint, string> dictionary = new Dictionary<uint, string>();
		uint start = 0u;
		if (GetPageCount() > 0 && GetGlyphByIndex(0u) != null)
		{
			start = 1u;
		}
		for (uint index = start; index < source.GetCount(); index++)
		{
			UIntValue key = new UIntValue(index);
			Drawable glyph = source.ResolveObject(key);
			if (glyph == null)
			{
				continue;
			}
			if (glyph is CompositeGlyph)
			{
				CollectCompositeComponents(index, glyph as CompositeGlyph, dictionary);
			}
			if (dictionary.ContainsKey(index))
			{
				GetTableDirectory().GetCmapTable().RemoveGlyph(dictionary[index]);
				dictionary.Remove(index);
			}
			RegisterGlyph(glyph);
			imported++;
		}

		return imported;
	}

	/// <summary>
	/// Adds forward-referenced components to pending and recurses into composite components.
	/// Comparisons always use the outer glyph index, and an index that is already pending stops
	/// that branch.
	/// </summary>
	private void CollectCompositeComponents(uint index, CompositeGlyph composite, Dictionary<uint, string> pending)
	{
		foreach (GlyphComponent component in composite.GetComponents())
		{
			uint componentIndex = ((UIntValue)component.GetGlyph().GetStyle().GetId()).GetValue();
			if (componentIndex > index && !pending.ContainsKey(componentIndex))
			{
				pending.Add(componentIndex, GetTableDirectory().GetCmapTable().AddGlyph(component.GetGlyph()));
				if (component.GetGlyph() is CompositeGlyph)
				{
					CollectCompositeComponents(index, component.GetGlyph() as CompositeGlyph, pending);
				}
			}
		}
	}

	/// <summary>
	/// UIntValue keys look up by index and Label keys by name; any other key type returns null.
	/// Only successful lookups bump the found counter.
	/// </summary>
	public override Drawable Find(ValueObjectBase key)
	{
		Drawable result = null;
		UIntValue index = key as UIntValue;
		Label name = key as Label;
		if (index != null)
		{
			result = GetGlyphByIndex(index.GetValue());
		}
		else if (name != null)
		{
			result = GetGlyphByName(name.GetText());
		}
		if (result != null)
		{
			registry.IncrementFound(1);
		}
		return result;
	}

	/// <summary>
	/// A loaded fallback font answers every name lookup. Otherwise the name is mapped to an index
	/// through the GetVerticalMetrics table, and without that table the result is null.
	/// </summary>
	public Drawable GetGlyphByName(string name)
	{
		Drawable result = null;
		if (GetFallbackFont() != null)
		{
			result = ((CodeSource)(object)GetFallbackFont()).GetGlyphByName(name);
		}
		else if (GetTableDirectory().GetVerticalMetrics() != null)
		{
			uint index = GetTableDirectory().GetVerticalMetrics().GetGlyphIndex(name);
			result = GetGlyphByIndex(index);
		}
		return result;
	}

	/// <summary>
	/// Uses the fallback font when one has loaded, and otherwise the cmap table.
	/// </summary>
	public Drawable GetGlyphByIndex(uint index)
	{
		Drawable result = null;
		if (GetFallbackFont() != null)
		{
			result = ((CodeSource)(object)GetFallbackFont()).GetGlyphByIndex(index);
		}
		else
		{
			result = GetTableDirectory().GetCmapTable().GetGlyph(index);
		}
		return result;
	}

	/// <summary>
	/// Returns one UIntValue key per glyph index, from 0 up to GetPageCount minus 1; an empty font
	/// gives an empty array.
	/// </summary>
	public override ValueObjectBase[] GetAll()
	{
		ValueObjectBase[] array = new ValueObjectBase[GetPageCount()];
		int position = 0;
		for (uint index = 0u; index < GetPageCount(); index++)
		{
			array[position] = new UIntValue(index);
			position++;
		}
		return array;
	}

	/// <summary>
	/// Keys other than UIntValue or Label are ignored.
	/// </summary>
	public virtual void SetGlyph(ValueObjectBase key, ObservableList components)
	{
		UIntValue index = key as UIntValue;
		Label name = key as Label;
		if (index != null)
		{
			SetGlyphByIndex(index.GetValue(), components);
		}
		else if (name != null)
		{
			SetGlyphByName(name.GetText(), components);
		}
	}

	/// <summary>
	/// Editing is refused with NotImplementedException while a fallback font exists. Without the
	/// GetVerticalMetrics table the name cannot be resolved, so nothing happens.
	/// </summary>
	public void SetGlyphByName(string name, ObservableList components)
	{
		if (GetFallbackFont() != null)
		{
			throw new NotImplementedException(StringTable.GetString(1522884312));
		}
		if (GetTableDirectory().GetVerticalMetrics() != null)
		{
			uint index = GetTableDirectory().GetVerticalMetrics().GetGlyphIndex(name);
			SetGlyphByIndex(index, components);
		}
	}

	public void SetGlyphByIndex(uint index, ObservableList components)
	{
		if (GetFallbackFont() != null)
		{
			throw new NotImplementedException(StringTable.GetString(1522884312));
		}
		// The index is cast to int before it is handed to the cmap table.
		GetTableDirectory().GetCmapTable().CollectComponents((int)index, components);
	}

	/// <summary>
	/// The base lookup is used when the horizontal header and font header are not both present and
	/// updatable, or when no script resolves for the text. Otherwise the text is shaped into a
	/// glyph run, GSUB substitutions are applied, and the resulting entries are returned in order.
	/// </summary>
	public override ValueObjectBase[] FindAll(string text)
	{
		if (fontFile.GetHorizontalHeader() == null || !fontFile.GetHorizontalHeader().CanUpdate() || fontFile.GetFontHeader() == null || !fontFile.GetFontHeader().CanUpdate())
		{
			return base.FindAll(text);
		}
		RangeKind kind;
		string script = NameResolver.ResolveWithKind(this, RuleOptions.GSUB, text, out kind);
		if (script == null)
		{
			return base.FindAll(text);
		}
		ShapingHelper.GlyphRun run = null;
		run = new ShapingHelper().BuildRun(text, this);
		ScanSource source = new ScanSource(run, this);
		AddGlyphSubstitutions(this, RuleOptions.GSUB, source, script, kind);
		List<ValueObjectBase> list = new List<ValueObjectBase>();
		foreach (IndexedEntry3 entry in source.GetItems())
		{
			list.Add(entry.GetEntry());
		}

		return list.ToArray();
	}

	/// <summary>
	/// Uses the same guards as FindAll, but falls back to a plain ScanSource over the text. After
	/// GSUB, GPOS lookups are applied only when the header table exists and can update. Positioning
	/// always runs on this path, and marks are adjusted only when the source reports them.
	/// </summary>
	internal ScanSource LoadGlyphLayout(string text)
	{
		if (fontFile.GetHorizontalHeader() == null || !fontFile.GetHorizontalHeader().CanUpdate() || fontFile.GetFontHeader() == null || !fontFile.GetFontHeader().CanUpdate())
		{
			return new ScanSource(text, this);
		}
		RangeKind kind;
		string script = NameResolver.ResolveWithKind(this, RuleOptions.GSUB, text, out kind);
		if (script == null)
		{
			return new ScanSource(text, this);
		}
		ShapingHelper.GlyphRun run = null;
		run = new ShapingHelper().BuildRun(text, this);
		ScanSource source = new ScanSource(run, this);
		AddGlyphSubstitutions(this, RuleOptions.GSUB, source, script, kind);
		if (fontFile.GetHeaderTable() != null && fontFile.GetHeaderTable().CanUpdate())
		{
			AddGlyphSubstitutions(this, RuleOptions.GPOS, source, script, kind);
		}
		GlyphPositioner positioner = new GlyphPositioner(this);
		positioner.Position(source);
		if (source.HasMarks())
		{
			positioner.AdjustMarks(source);
		}
		return source;
	}

	/// <summary>
	/// Only the TTF format is accepted; anything else throws CssException.
	/// </summary>
	public override DocumentBase Build(FontFormat format)
	{
		if (format != FontFormat.TTF)
		{
			throw new CssException();
		}
		DocumentBase result = ServiceLocator.Instance().GetReader().CreateBuilder(this).Build();
		return result;
	}

	/// <summary>
	/// Rejects formats other than TTF, then picks the subsetter according to layoutMode.
	/// </summary>
	public DocumentBase CreateSubset(FontFormat format, ICollection<uint> glyphIndices)
	{
		if (format != FontFormat.TTF)
		{
			throw new CssException();
		}
		bool useHinter = layoutMode == GlyphLayoutMode.TrueType;
		DocumentBase result;
		if (useHinter)
		{
			TrueTypeHinter hinter = new TrueTypeHinter(this);
			result = hinter.HintFontSubset(glyphIndices);
		}
		else
		{
			ContextualRecordHandler handler = new ContextualRecordHandler(this);
			result = handler.HintFontSubset(glyphIndices);
		}
		return result;
	}

	/// <summary>
	/// Double-checked one-time load: when a color table with a non-null section exists, that
	/// section is parsed as a CFF font program and given this font's state. The loaded flag is set
	/// even when no fallback exists, so later calls return at once. If parsing throws, the flag
	/// stays false and the next call tries again.
	/// </summary>
	private void EnsureFallbackFontLoaded()
	{
		if (!fallbackLoaded)
		{
			lock (fallbackLock)
			{
				if (!fallbackLoaded)
				{
					if (GetTableDirectory().GetColorTable() != null && GetTableDirectory().GetColorTable().GetSection() != null)
					{
						FontDescriptor2 fallbackDescriptor = new FontDescriptor2(FontFormat.CFF, GetTableDirectory().GetColorTable().GetSection());
						FontProgram program = FontProgram.CreateFromFormat(fallbackDescriptor.GetFormat());
						fallbackFont = program.Parse(fallbackDescriptor);
						((IStateHolder)fallbackFont).SetState(((IStateHolder)this).GetState());
					}
					fallbackLoaded = true;
				}
			}
		}
	}

	/// <summary>
	/// Index keys return their own value and Label keys resolve through the GetVerticalMetrics
	/// table. Every other case returns 0, which cannot be told apart from glyph index 0.
	/// </summary>
	internal uint GetGlyphIndex(ValueObjectBase key)
	{
		UIntValue index;
		if ((index = key as UIntValue) != null)
		{
			return index.GetValue();
		}
		if (GetTableDirectory().GetVerticalMetrics() != null)
		{
			Label name = key as Label;
			if (name != null)
			{
				return GetTableDirectory().GetVerticalMetrics().GetGlyphIndex(name.GetText());
			}
		}
		return 0u;
	}

	/// <summary>
	/// Any one of three checks is enough. The first is a font with no name table whose GetGdefTable
	/// table has a fixed decoded-buffer count and data length. The second is a family name
	/// containing either of two string-table entries. The third is a family name containing a third
	/// entry together with four fixed vendor-ID bytes.
	/// </summary>
	private bool IsBuiltInFont()
	{
		if (GetTableDirectory().GetNameTable() == null && GetTableDirectory().GetGdefTable() != null && GetTableDirectory().GetGdefTable().GetDecodedBuffer().Count == 441 && GetTableDirectory().GetGdefTable().GetData().Length == 36963)
		{
			return true;
		}
		if (GetFooter() != null)
		{
			if (GetFooter().IndexOf(StringTable.GetString(1522884253)) > -1)
			{
				return true;
			}
			if (GetFooter().IndexOf(StringTable.GetString(1522884224)) > -1)
			{
				return true;
			}
			if (GetFooter().IndexOf(StringTable.GetString(1522882932)) > -1 && GetTableDirectory().GetGsubTable().GetVendorId()[0] == 68 && GetTableDirectory().GetGsubTable().GetVendorId()[1] == 89 && GetTableDirectory().GetGsubTable().GetVendorId()[2] == 78 && GetTableDirectory().GetGsubTable().GetVendorId()[3] == 65)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Looks up the script's entries in the font header's collection for GSUB, or in the header
	/// table's for any other table. A default entry whose flags are not UInt16.MaxValue names a
	/// single lookup; otherwise the lookup list comes from ShapingHelper.GetLookupIndices and is
	/// applied in order. A missing script throws PipelineException. UnsupportedLookupException
	/// stops further lookups and leaves earlier ones in effect.
	/// </summary>
	internal static void AddGlyphSubstitutions(TrueTypeFont font, RuleOptions table, ScanSource source, string script, RangeKind kind)
	{
		FrameFactory factory = new FrameFactory(font);
		NamedEntryCollection entries = table == RuleOptions.GSUB ? font.GetTableDirectory().GetFontHeader().GetBrush()[script] : font.GetTableDirectory().GetHeaderTable().GetBrush()[script];
		if (entries == null)
		{
			throw new PipelineException(string.Format(StringTable.GetString(1522882937), script));
		}
		try
		{
			RecordWithValues entry = entries.GetDefaultEntry();
			if (entry.GetFlags() != UInt16.MaxValue)
			{
				factory.CreateEncoder(table).ApplyLookup(entry.GetFlags(), source);
			}
			else
			{
				IEventWriter writer = factory.CreateEncoder(table);
				TagCollection tags = table == RuleOptions.GSUB ? font.GetTableDirectory().GetFontHeader().GetPen() : font.GetTableDirectory().GetHeaderTable().GetPen();
				ushort[] array = ShapingHelper.GetLookupIndices(table, kind, entry, tags);
				foreach (ushort lookup in array)
				{
					writer.ApplyLookup(lookup, source);
				}
			}
		}
		catch (UnsupportedLookupException)
		{
		}
	}

	/// <summary>
	/// Installs a table found in a parsed font directory. The tag is lowercased and trimmed, then
	/// narrowed by its length (3 or 4) and one character before a full comparison with string-table
	/// entries. Each match creates its table type from the context, checksum, offset and length,
	/// then returns. A tag that matches nothing, including any other length, is kept as a
	/// NamedResource2 attachment under its original tag.
	/// </summary>
	internal void RegisterTable(string tag, LayoutContext context, uint checksum, uint offset, uint length)
	{
		string text = tag.ToLower().Trim();
		if (text != null)
		{
			switch (text.Length)
			{
			case 3:
				switch (text[1])
				{
				case 'f':
					if (text == StringTable.GetString(1522882836))
					{
						fontFile.SetColorTable(new SectionElement(context, checksum, offset, length));
						return;
					}
					break;
				case 'v':
					if (text == StringTable.GetString(1522882846))
					{
						fontFile.SetBaseTable(new WordBlock(context, checksum, offset, length));
						return;
					}
					break;
				}
				break;
			case 4:
			{
				switch (text[2])
				{
				case 'm':
					if (text == StringTable.GetString(1523034400))
					{
						fontFile.SetNameTable(new FontNameTable(context, checksum, offset, length));
						// A parsed name table gets the same change handler as a newly built one,
						// so the cached names stay in sync.
						fontFile.GetNameTable().AddNameChanged(new EventHandler(OnNameChanged));
						return;
					}
					break;
				case 'x':
					if (text == StringTable.GetString(1523050763))
					{
						fontFile.SetMaxProfile(new CadRenderSettings(context, checksum, offset, length));
						return;
					}
					break;
				case 'a':
					if (text == StringTable.GetString(1523050792))
					{
						fontFile.SetPostTable(new ImageHeaderRecord2(context, checksum, offset, length));
						return;
					}
					if (text == StringTable.GetString(1523050791))
					{
						fontFile.SetOs2Table(new BlockDirectory(context, checksum, offset, length));
						return;
					}
					break;
				case 'y':
					if (text == StringTable.GetString(1523050944))
					{
						fontFile.SetCmapTable(new GlyphTable(context, checksum, offset, length));
						return;
					}
					break;
				case 'c':
					if (text == StringTable.GetString(1523050933))
					{
						fontFile.SetGlyphOffsets(new LocaTable(context, checksum, offset, length));
						return;
					}
					break;
				case 'e':
					if (text == StringTable.GetString(1523050781))
					{
						fontFile.SetKerningTable(new GlyphMetrics(context, checksum, offset, length));
						return;
					}
					else if (text == StringTable.GetString(1523050942))
					{
						fontFile.SetGposTable(new ObjectWithPixels(context, checksum, offset, length));
						return;
					}
					else
					{
						if (text == StringTable.GetString(1523050724))
						{
							fontFile.SetSvgTable(new ShortFieldRecord(context, checksum, offset, length));
							return;
						}
						if (text == StringTable.GetString(1522882911))
						{
							fontFile.SetHorizontalHeader(new FillStyle(context, checksum, offset, length));
							return;
						}
					}
					break;
				case 't':
					if (text == StringTable.GetString(1523050758))
					{
						fontFile.SetCffTable(new PaletteRecord(context, checksum, offset, length));
						return;
					}
					else
					{
						if (text == StringTable.GetString(1523050729))
						{
							fontFile.SetMathTable(new LookupTable2(context, checksum, offset, length));
							return;
						}
					}
					break;
				case 's':
					if (text == StringTable.GetString(1523050977))
					{
						fontFile.SetVerticalMetrics(new PostTable(context, checksum, offset, length));
						return;
					}
					else if (text == StringTable.GetString(1522882880))
					{
						fontFile.SetColrTable(new ColorTableRecord(context, checksum, offset, length));
						return;
					}
					else
					{
						if (text == StringTable.GetString(1523050554))
						{
							fontFile.SetCpalTable(new CpalBlock(context, checksum, offset, length));
							return;
						}
					}
					break;
				case 'r':
					if (text == StringTable.GetString(1523050512))
					{
						fontFile.SetVerticalHeader(new GlyphMapRecord(context, checksum, offset, length));
						return;
					}
					break;
				case 'g':
					if (text == StringTable.GetString(1523050975))
					{
						fontFile.SetGdefTable(new LazyDataBlock(context, checksum, offset, length));
						return;
					}
					break;
				case '/':
					if (text == StringTable.GetString(1522882869))
					{
						fontFile.SetGsubTable(new Os2Table(context, checksum, offset, length));
						return;
					}
					break;
				case 'o':
					if (text == StringTable.GetString(1522882878))
					{
						fontFile.SetHeaderTable(new HeaderBlock(context, checksum, offset, length));
						return;
					}
					break;
				case 'u':
					if (text == StringTable.GetString(1522882851))
					{
						fontFile.SetFontHeader(new ImageFrameSet(context, checksum, offset, length));
						return;
					}
					break;
				}
				break;
			}
			}
		}
		fontFile.AddAttachment(new NamedResource2(tag, context, checksum, offset, length));
	}
}
