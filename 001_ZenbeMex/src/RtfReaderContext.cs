/*
 * Holds the state shared while an RTF document loads. This covers the target document, options,
 * font mapper, colour and name tables, group stack, borders and per-run pending values. It also
 * decides text code pages: ResolveCodePage uses the current group's font charset, then, for runs
 * whose dtma().elof() is true, an alternate font and the bidi language rules. ApplyDefaultStyles
 * fills the document and style default fonts from the code-page settings.
 */
using System;
using System.Collections.Generic;
using ZenbeMex;
using ZenbeMex.Loading;

internal sealed class RtfReaderContext : wql
{
	private readonly IndexedList<string> nameTable = new IndexedList<string>();

	private readonly List<Border> borders = new List<Border>();

	private string pendingTitle = string.Empty;

	private string pendingStyleName = string.Empty;

	private readonly BorderKeys propertyBag = new BorderKeys();

	private int sequenceNumber;

	private readonly SeriesCollection<object> cachedInts = new SeriesCollection<object>();

	private readonly IndexedList<string> strings = new IndexedList<string>();

	private bool suppressed;

	private readonly RtfLoadOptions loadOptions;

	private string fontNameValue;

	private DateTime lastDate = DateTime.MinValue;

	/// <summary>
	/// -1 means no index has been set yet.
	/// </summary>
	private int paragraphIndex = -1;

	/// <summary>
	/// -1 means unset; GetDefaultCodePage then falls back to the settings value.
	/// </summary>
	private int defaultCharset = -1;

	private bool inTable;

	private ListDefinition listFormatter;

	private int characterSet;

	private int codePage;

	private StringList2 currentFont;

	private StringList2 pendingFont;

	internal bool IsRowOpen;

	internal bool IsTableOpen;

	internal RunFormat DocumentDefaults;

	private readonly Document document;

	private readonly NumberingWriter tokenizer;

	private readonly ShapeWriter controlWords;

	private readonly ObjectTracker colorTable;

	private readonly TableHelper handler;

	private readonly ReaderStack groupStack;

	private readonly ffx listStyles;

	private readonly cda codePageSettings;

	private readonly szm fontMapper;

	internal RtfReaderContext(Document doc, LoadOptions options)
	{
		document = doc;
		// Options of any other type are wrapped in new RtfLoadOptions, so loadOptions is non-null
		// after construction.
		loadOptions = options as RtfLoadOptions;
		if (loadOptions == null)
		{
			loadOptions = new RtfLoadOptions(options);
		}
		tokenizer = new NumberingWriter(false);
		controlWords = new ShapeWriter(false);
		colorTable = new ObjectTracker();
		handler = new TableHelper(this);
		groupStack = new ReaderStack(this);
		listStyles = new ffx();
		codePageSettings = new cda();
		fontMapper = new szm(doc.FontInfos, codePageSettings.aoqe());
		fontNameValue = string.Empty;
		DocumentDefaults = new RunFormat();
		// All four default font slots start with the same value, built from RunFormat.dheq(),
		// until ApplyDefaultStyles replaces them.
		DocumentDefaults.dhbq(FlagValue.dfbo(RunFormat.dheq()));
		DocumentDefaults.dhcj(FlagValue.dfbo(RunFormat.dheq()));
		DocumentDefaults.dhbr(FlagValue.dfbo(RunFormat.dheq()));
		DocumentDefaults.dhca(FlagValue.dfbo(RunFormat.dheq()));
	}

	internal void RaiseWarning(WarningType type, string description)
	{
		// Without a callback, warnings are dropped.
		if (loadOptions != null && loadOptions.WarningCallback != null)
		{
			loadOptions.WarningCallback.Warning(new WarningInfo(type, WarningSource.Rtf, description));
		}
	}

	internal void WarnFormatting(string name)
	{
		RaiseWarning(WarningType.MinorFormattingLoss, string.Format(StringTable.cgza(1247292927), name));
	}

	internal void WarnWithArgs(string format, object[] args)
	{
		WarningHelper.dcsu(GetWarningCallback(), WarningSource.Rtf, format, args);
	}

	/// <summary>
	/// Clears the list first, so GetBorders returns only the border just created. Each new Border
	/// is also stored in the container under its key.
	/// </summary>
	internal void SetBorder(AttributeContainer container, int key)
	{
		borders.Clear();
		AddBorder(container, key);
	}

	internal void SetBorders(AttributeContainer container, int[] keys)
	{
		borders.Clear();
		foreach (int key in keys)
		{
			AddBorder(container, key);
		}
	}

	private void AddBorder(AttributeContainer container, int key)
	{
		Border border = new Border();
		container.eekw(key, border);
		borders.Add(border);
	}

	internal int NextSequenceNumber()
	{
		// Pre-increment, so the first number handed out is 1.
		return ++sequenceNumber;
	}

	internal string GetFontName(int index)
	{
		return fontMapper.ecto(index);
	}

	internal FlagValue GetFont(int index)
	{
		string name = GetFontName(index);
		LanguageId languageId = fontMapper.ectp(index);
		// A language id of 0 means the font is referred to by name; otherwise the id itself is the
		// value.
		if (languageId == 0)
		{
			return FlagValue.dfbo(name);
		}
		return FlagValue.dfbo(languageId);
	}

	internal void SetProperty(int key, object value)
	{
		// Keys 2260 and 2270 keep only their low 16 bits, so 0x12345 becomes 0x2345. For these
		// keys the value must be a boxed int.
		if (key == 2260 || key == 2270)
		{
			value = (int)value & 0xFFFF;
		}
		propertyBag.eekw(key, value);
		// The value goes both to the context-wide bag and to the current group's entry on the
		// stack.
		GetGroupStack().emta().dtly()
			.eekw(key, value);
	}

	internal void ApplyPropertyBag(BorderKeys bag)
	{
		propertyBag.eeky(bag);
	}

	internal Document GetDocument()
	{
		return document;
	}

	internal NumberingWriter GetTokenizer()
	{
		return tokenizer;
	}

	internal ShapeWriter GetControlWords()
	{
		return controlWords;
	}

	internal ObjectTracker GetColorTable()
	{
		return colorTable;
	}

	internal szm GetFontMapper()
	{
		return fontMapper;
	}

	internal IndexedList<string> GetNameTable()
	{
		return nameTable;
	}

	internal TableHelper GetHandler()
	{
		return handler;
	}

	internal bool GetSuppressed()
	{
		return suppressed;
	}

	internal void SetSuppressed(bool value)
	{
		suppressed = value;
	}

	internal string GetFontNameValue()
	{
		return fontNameValue;
	}

	internal void SetFontNameValue(string value)
	{
		fontNameValue = value;
	}

	internal DateTime GetLastDate()
	{
		return lastDate;
	}

	internal void SetLastDate(DateTime value)
	{
		lastDate = value;
	}

	internal ReaderStack GetGroupStack()
	{
		return groupStack;
	}

	internal IList<Border> GetBorders()
	{
		return borders;
	}

	internal cda GetCodePageSettings()
	{
		return codePageSettings;
	}

	internal string GetPendingTitle()
	{
		return pendingTitle;
	}

	internal void SetPendingTitle(string value)
	{
		pendingTitle = value;
	}

	internal string GetPendingStyleName()
	{
		return pendingStyleName;
	}

	internal void SetPendingStyleName(string value)
	{
		pendingStyleName = value;
	}

	internal ffx GetListStyles()
	{
		return listStyles;
	}

	internal bool HasRestrictedStyle()
	{
		if (GetGroupStack() == null)
		{
			return false;
		}
		KeywordCode keyword = GetGroupStack().emta().dtlw()
			.ebmc();
		// True for exactly three keywords: InlineShapeWithSymption, InlineShapeWithFormula and
		// InlineShapeWithLazyAlternateText.
		if (keyword != KeywordCode.InlineShapeWithSymption && keyword != KeywordCode.InlineShapeWithFormula)
		{
			return keyword == KeywordCode.InlineShapeWithLazyAlternateText;
		}
		return true;
	}

	internal IWarningCallback GetWarningCallback()
	{
		if (loadOptions == null)
		{
			return null;
		}
		return loadOptions.WarningCallback;
	}

	public int GetCachedInt(object key, int defaultValue)
	{
		int value = cachedInts[key];
		// A value flagged by duhc counts as missing, and the caller's default is returned instead.
		if (!SeriesCollection<object>.duhc(value))
		{
			return value;
		}
		return defaultValue;
	}

	public void SetCachedInt(object key, int value)
	{
		cachedInts[key] = value;
	}

	internal void SetStringAt(int index, string value)
	{
		strings[index] = value;
	}

	internal string GetStringAt(int index)
	{
		string text = strings[index];
		// Unset slots read as an empty string, never null.
		if (text == null)
		{
			return string.Empty;
		}
		return text;
	}

	internal int ResolveCodePage()
	{
		CurrentNodeBuilder builder = GetGroupStack().emta();
		// With no current font index (-1), the default charset or the settings code page is used.
		if (builder.dtmb() == -1)
		{
			return GetDefaultCodePage();
		}
		int charset = fontMapper.ectq(builder.dtmb());
		int result = GetCodePageForCharset(charset, builder.dtmb());
		if (builder.dtma().elof())
		{
			// When the font's charset is 0, an alternate font index is tried, and its charset is
			// used only if CharsetMapper.cknk accepts it.
			if (charset == 0 && builder.dtmc() != -1)
			{
				int alternateCharset = fontMapper.ectq(builder.dtmc());
				if (CharsetMapper.cknk(alternateCharset))
				{
					charset = alternateCharset;
					result = GetCodePageForCharset(charset, builder.dtmc());
				}
			}
			// The bidi adjustment is told whether a nonzero charset was found.
			return AdjustCodePageForBidi(result, charset != 0);
		}
		return result;
	}

	private int GetCodePageForCharset(int charset, int fontIndex)
	{
		// int.MinValue is the no-mapping sentinel from cknj.
		int mapped = CharsetMapper.cknj(charset, int.MinValue);
		if (mapped != int.MinValue)
		{
			return mapped;
		}
		// Charset 1 with aoql set and a font name that eqtx rejects takes the ANSI code page of
		// the culture CultureLoader.bbvv returns; everything else falls back to aoqk.
		if (GetCodePageSettings().aoql() && charset == 1 && !CharMapper.eqtx(fontMapper.ecto(fontIndex)))
		{
			return CultureLoader.bbvv().TextInfo.ANSICodePage;
		}
		return GetCodePageSettings().aoqk();
	}

	private int AdjustCodePageForBidi(int codePageValue, bool hasCharset)
	{
		int language = GetCodePageSettings().aoqh();
		CurrentNodeBuilder builder = GetGroupStack().emta();
		// The language comes from the settings unless the run has key 340. In that case dtmg is
		// used, or the run's dhdx when dtmg is -1.
		bool hasLanguage = builder.ayiw().bedm(340);
		if (hasLanguage)
		{
			if (builder.dtmg() == -1)
			{
				language = builder.ayiw().dhdx();
			}
			else
			{
				language = builder.dtmg();
			}
		}
		int bidiCodePage = GetBidiCodePage(language);
		// A bidi code page wins outright when the language came from the run or no charset was
		// found.
		if (bidiCodePage != 0 && (hasLanguage || !hasCharset))
		{
			return bidiCodePage;
		}
		// Languages for which cdjf is true map code pages that cknj accepts to 1252. Other
		// languages map code pages that cknj rejects to the bidi code page, or to 1256 when none
		// was found. Anything else passes through unchanged.
		if (ColorFactory.cdjf(language))
		{
			if (CharsetMapper.cknj(codePageValue))
			{
				return 1252;
			}
		}
		else if (!CharsetMapper.cknj(codePageValue))
		{
			if (bidiCodePage == 0)
			{
				return 1256;
			}
			return bidiCodePage;
		}
		return codePageValue;
	}

	private static int GetBidiCodePage(int language)
	{
		// Returns 1255 or 1256, the Windows Hebrew and Arabic code pages, and 0 when neither test
		// matches or the language is -1.
		if (language != -1)
		{
			if (ColorFactory.cdjd(language))
			{
				return 1255;
			}
			if (ByteMask.SameLowByte(language, 1))
			{
				return 1256;
			}
		}
		return 0;
	}

	internal RtfLoadOptions GetLoadOptions()
	{
		return loadOptions;
	}

	internal int GetCharacterSet()
	{
		return characterSet;
	}

	internal void SetCharacterSet(int value)
	{
		characterSet = value;
	}

	internal int GetParagraphIndex()
	{
		return paragraphIndex;
	}

	internal void SetParagraphIndex(int value)
	{
		paragraphIndex = value;
	}

	internal int GetCodePage()
	{
		return codePage;
	}

	internal void SetCodePage(int value)
	{
		codePage = value;
	}

	internal StringList2 GetCurrentFont()
	{
		return currentFont;
	}

	internal void SetCurrentFont(StringList2 value)
	{
		currentFont = value;
	}

	internal StringList2 GetPendingFont()
	{
		return pendingFont;
	}

	internal void SetPendingFont(StringList2 value)
	{
		pendingFont = value;
	}

	internal void ApplyDefaultStyles()
	{
		// Resets the document defaults, then sets three slots from the settings font aoqe. The
		// dhbr slot is set only when the font is not dfbr and its name passes eqtx against the
		// document's fcrx.
		DocumentDefaults.bedj();
		FlagValue font = GetFont(GetCodePageSettings().aoqe());
		DocumentDefaults.dhbq(font);
		DocumentDefaults.dhcj(font);
		if (!font.dfbr() && CharMapper.eqtx(GetDocument().fcrx(), font.dfbo()))
		{
			DocumentDefaults.dhbr(font);
		}
		DocumentDefaults.dhca(font);
		RunFormat styleDefaults = GetDocument().Styles.fiwv();
		// Each style default slot uses the font at its settings index, or the matching minor theme
		// font when that index is -1.
		styleDefaults.dhbq((GetCodePageSettings().aopt != -1) ? GetFont(GetCodePageSettings().aopt) : FlagValue.dfbo(LanguageId.MinorAscii));
		styleDefaults.dhcj((GetCodePageSettings().aopv != -1) ? GetFont(GetCodePageSettings().aopv) : FlagValue.dfbo(LanguageId.MinorBidi));
		styleDefaults.dhca((GetCodePageSettings().aopw != -1) ? GetFont(GetCodePageSettings().aopw) : FlagValue.dfbo(LanguageId.MinorHAnsi));
		styleDefaults.dhbr((GetCodePageSettings().aopu != -1) ? GetFont(GetCodePageSettings().aopu) : FlagValue.dfbo(LanguageId.MinorEastAsia));
	}

	internal void ApplyLanguageLayout(string name)
	{
		if (!CharMapper.eqtx(GetDocument().fcrx(), name))
		{
			// This only ever turns UseFELayout off.
			GetDocument().fdfb().cwkz.UseFELayout = false;
		}
	}

	internal void SetDefaultCharset(int value)
	{
		defaultCharset = value;
	}

	internal bool GetInTable()
	{
		return inTable;
	}

	internal void SetInTable(bool value)
	{
		inTable = value;
	}

	internal ListDefinition GetListFormatter()
	{
		// Created lazily on the first call and reused afterwards.
		if (listFormatter == null)
		{
			listFormatter = new ListDefinition(GetDocument(), GetDocument().Lists.fgki(), ngj.MultiLevel, 0);
		}
		return listFormatter;
	}

	private int GetDefaultCodePage()
	{
		if (defaultCharset == -1)
		{
			return GetCodePageSettings().aoqk();
		}
		return defaultCharset;
	}
}
