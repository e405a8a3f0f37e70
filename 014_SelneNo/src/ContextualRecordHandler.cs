/// <summary>
/// Fills a target TrueType font from SourceFont after resetting the target's tables. The fallback
/// path is taken when the source lacks a table directory, glyph table or pages, or when its
/// fallback font has no instruction data. That path adds a selection path, sets UsesFallback and
/// returns 1. A source missing that data that also holds a name record equal to one table string
/// throws ProcessingException2 instead. Otherwise glyph 0 is registered as a placeholder mapped
/// from code 65535, the presence of a substitution table is noted, and the result is 1 plus the
/// count imported from GlyphSource.
/// </summary>
internal sealed class ContextualRecordHandler : TrueTypeHinter
{
	public ContextualRecordHandler(DocumentBase a) : base(a)
	{
	}

	protected override ushort ApplyHintProgram(TrueTypeFont a)
	{
		TrueTypeFont source = SourceFont as TrueTypeFont;
		FontBuilderBase.ResetFontTables(a);
		if (source.GetTableDirectory() == null || source.GetTableDirectory().GetGlyphTable() == null || source.GetPageCount() == 0)
		{
			if (ContainsRestrictedName(source))
			{
				throw new ProcessingException2(string.Format(StringTable.GetString(1522869898), StringTable.GetString(1522868492), StringTable.GetString(1522875108)));
			}
			FontUtilities.AddSelectionPath(a);
			UsesFallback = true;
			return 1;
		}
		CodeSource fallback = source.GetFallbackFont() as CodeSource;
		bool useFallback = false;
		if (fallback == null)
		{
			useFallback = true;
		}
		else if (fallback.GetFontProgram() == null || fallback.GetFontProgram().GetInstructions() == null || fallback.GetFontProgram().GetInstructions().GetLength() == 0)
		{
			useFallback = true;
		}
		if (useFallback)
		{
			FontUtilities.AddSelectionPath(a);
			UsesFallback = true;
			return 1;
		}
		fallback.GetPageCount();
		ushort count = 0;
		Drawable glyph = GetGlyph(new UIntValue(0u), a);
		placeholderGlyph = a.RegisterGlyph(glyph);
		a.GetTableDirectory().GetCharacterMap().Map(65535u, placeholderGlyph);
		count++;
		if (source.GetTableDirectory().GetSubstitutionTable() != null)
		{
			hasSubstitutionTable = true;
		}
		count += a.ImportGlyphsFrom(GlyphSource);
		return count;
	}

	private static bool ContainsRestrictedName(TrueTypeFont a)
	{
		foreach (NamedResource2 record in a.GetTableDirectory().GetNameRecords())
		{
			if (record.GetResourceName() == StringTable.GetString(1522868492))
			{
				return true;
			}
		}
		return false;
	}

	private bool hasSubstitutionTable;

	private ushort placeholderGlyph;
}
