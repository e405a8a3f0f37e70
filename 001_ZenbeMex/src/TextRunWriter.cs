/*
 * Turns one inline's text into a list of TextPiece values, each with text, a kind code, a script,
 * font names and a locale id, and then acts as a cursor over that list. The constructor reads run
 * and layout settings and tokenizes the text. Tokens that start with a space, an en space, a
 * direction mark or one of two control characters go straight to WriteText. Other tokens are
 * normalized and passed to a TextRunEmitter, which is given this instance as its ILayoutCallback.
 * Breaks, tabs and marks arrive through the callback methods as single pieces.
 */
using System.Collections.Generic;
using ZenbeMex;
using ZenbeMex.Saving;

internal sealed partial class TextRunWriter : ILayoutCallback
{
    internal TextRunWriter(ZenbeMex.Inline inline, FontProperties props, string text, LayoutElementFactory factory)
    {
        this.fontFactory = inline.Document.GetFontFactory();
        this.runInfo = new FontRunInfo(props, inline, fontFactory);
        this.numeralFormat = factory.GetLayoutContext().GetNumeralFormat();
        this.useFontFallback = factory.GetLayoutContext().IsFontFallbackEnabled();
        this.splitter = new Splitter(ControlChar.CellMark, runInfo, ScriptKind.Ascii);
        // Text is vertical inside headers and footers, or when the font name starts with '@'.
        // Vertical pieces may be marked as rotated in AddPieces.
        this.verticalText = factory.IsInHeaderFooter() || IsVerticalFontName(runInfo.FontName);
        if (inline.NodeType == ZenbeMex.NodeType.Run)
        {
            this.fixedScript = ((Run)inline).HasFixedScript();
        }
        // When the parent paragraph ends a cell, soft breaks become cell marks.
        this.endOfCell = inline.ParentParagraph != null && inline.ParentParagraph.IsEndOfCell;
        this.bidi = props.GetBidi().IsTrue();
        // A bidi run is always treated as complex script.
        this.complexScript = this.bidi || props.GetComplexScript().IsTrue();
        this.localeId = props.GetLocaleId();
        this.localeIdBi = props.GetLocaleIdBi();
        this.localeIdFarEast = props.GetLocaleIdFarEast();
        this.spacing = ColorConverter2.ToTwips(props.GetSpacing());
        this.bidiReordered = factory.GetLayoutContext().IsBidiReordered();
        this.emitter = new TextRunEmitter(this, factory.GetCompatibilityOptions(), CompatibilityLevel.Utf8);

        bool smallCaps = runInfo.IsSmallCaps;
        bool isOutline = runInfo.isOutline;
        bool kerningActive = IsKerningActive(props);
        bool complexScriptRun = this.bidi || this.UsesArabicDigits();
        bool compressedJustification = IsCompressedJustification(inline.Document);
        bool balanceSingleByteDoubleByteWidth = factory.GetCompatibilityOptions().BalanceSingleByteDoubleByteWidth;
        TextFormatOptions options = new TextFormatOptions(smallCaps, isOutline, verticalText, kerningActive, compressedJustification, localeIdBi, complexScriptRun, factory.IsFirstPass(), runInfo.Font, balanceSingleByteDoubleByteWidth);

        WordTokenizer tokenizer = new WordTokenizer(text, options);

        List<string> tokens = tokenizer.GetTokens();
        this.rightToLeft = tokenizer.IsRightToLeft();

        ScriptKind script = ScriptKind.Ascii;

        // Only special characters inside a footnote take the footnote's script; every other token
        // starts as Ascii.
        if (inline.NodeType == NodeType.SpecialChar)
        {
            Node footnote = inline.GetAncestor(NodeType.Footnote);
            if (footnote != null)
            {
                script = FootnoteScripts.GetScript(footnote);
            }
        }

        foreach (string token in tokens)
        {
            switch (token[0])
            {
                case '\u0002':
                case '\u0005':
                case ' ':
                case '\u2002':
                case '\u200E':
                case '\u200F':
                    WriteText(runInfo.Font, token, script);
                    break;
                default:
                    this.FormatAndAppend(token);
                    break;
            }
        }
        // Set to -1 so that the first MoveNext lands on piece 0. The emitter is only needed while
        // the constructor runs.
        currentIndex = -1;
        emitter = null;
    }

    /// <summary>
    /// The getters read pieces[currentIndex], so they are valid only after MoveNext has returned
    /// true.
    /// </summary>
    public bool MoveNext()
    {
        return ++currentIndex < pieces.Count();
    }

    internal ScriptKind GetScript()
    {
        return CurrentFont().charset;
    }

    internal string GetFontName()
    {
        return CurrentFont().altName;
    }

    internal int GetSize()
    {
        return CurrentPiece().Size;
    }

    internal bool GetIsBidi()
    {
        return this.rightToLeft;
    }

    public string GetText()
    {
        return CurrentPiece().Text;
    }

    private TextPiece CurrentPiece()
    {
        return pieces[currentIndex];
    }

    internal FormatKey CurrentFont()
    {
        return CurrentPiece().Key;
    }

    /// <summary>
    /// Returns the locale id for the current piece's script, not a size.
    /// </summary>
    internal int GetSizeForCurrentScript()
    {
        return this.GetLocaleId(GetScript());
    }

    /// <summary>
    /// Far East script uses the Far East locale. Complex script, or any script in a bidi run, uses
    /// the bidi locale. Everything else uses the default locale. Example: an Ascii piece in a bidi
    /// run gets localeIdBi.
    /// </summary>
    private int GetLocaleId(ScriptKind script)
    {
        if (script == ScriptKind.FarEast)
        {
            return this.localeIdFarEast;
        }
        if (script == ScriptKind.ComplexScript || this.bidi)
        {
            return this.localeIdBi;
        }
        return this.localeId;
    }

    public void WriteText(ZenbeMex.Font font, string text, ScriptKind script)
    {
        if (0 >= text.Length)
        {
            return;
        }
        char first = text[0];
        int kind = CharWidths.GetKind(first);
        bool isControl = first == '\u0005' || first == '\u0002';
        ScriptKind resolved = script;
        // A ComplexScript request falls back to Ascii unless the run is complex script, or
        // Arabic-Indic digits are in use and the text starts with a digit. Example: with
        // ArabicIndic numerals in a non-complex run, "5" stays ComplexScript while "a" becomes
        // Ascii. Other scripts may be raised to ComplexScript by ResolveScript.
        if (script == ScriptKind.ComplexScript)
        {
            if (!this.complexScript && (!this.UsesArabicDigits() || !CharClassifier.IsDigit(text[0])))
            {
                resolved = ScriptKind.Ascii;
            }
        }
        else
        {
            resolved = this.ResolveScript(text, script);
        }
        // Text of kind 9217 is split by font match, unless it begins with one of the two control
        // characters. Text starting with those characters never gets font fallback.
        if (kind == 9217 && !isControl)
        {
            this.WriteSplit(text, resolved);
            return;
        }
        this.WriteSingle(text, resolved, kind, !isControl);
    }

    private void WriteSplit(string text, ScriptKind script)
    {
        splitter.Start(text, runInfo, script);
        while (splitter.MoveNext())
        {
            string part = splitter.GetToken();
            string fallbackName = splitter.NeedsSubstitution() ? this.FindFallbackFontName(part, splitter.GetFontMatch()) : null;
            // A split part is flagged lowercase under small caps when it starts lowercase. It gets
            // a fallback font name only when the splitter asks for substitution. It counts as
            // substituted only when font fallback is enabled.
            bool lowerCase = runInfo.IsSmallCaps && char.IsLower(part, 0);
            bool capsOrOutline = (runInfo.IsSmallCaps || runInfo.isOutline) && !CharFilter.IsNotMicroSign(part[0]);
            bool substituted = this.useFontFallback && splitter.IsSubstituted();
            this.AddPieces(9217, part, script, lowerCase, capsOrOutline, fallbackName, substituted);
        }
    }

    private void WriteSingle(string text, ScriptKind script, int kind, bool allowFallback)
    {
        string fallbackName = null;
        bool substituted = false;
        bool smallCapsMark = kind == 10754 && runInfo.IsSmallCaps;

        int code = text[0];
        FontMatch match = runInfo.GetFont(code, script);
        if (allowFallback && NumberingMatcher.MatchesLevel(code, match))
        {
            fallbackName = this.FindFallbackFontName(text, match);
            substituted = useFontFallback && NumberingMatcher.HasLevel(code, match);
        }
        // A text starting with a line feed is replaced entirely by one U+2003 character.
        if (code == 10)
        {
            text = '\u2003'.ToString();
        }
        this.AddPieces(kind, text, script, smallCapsMark, false, fallbackName, substituted);
    }

    /// <summary>
    /// Returns null when the font factory finds no font for the first code point.
    /// </summary>
    private string FindFallbackFontName(string text, FontMatch match)
    {
        FontMatch found = this.fontFactory.FindFont(match, UnicodeHelper2.GetCodePointAt(text, 0), true);
        if (found == null)
        {
            return null;
        }
        return found.GetName();
    }

    public void WriteLineBreak(ZenbeMex.Font font)
    {
        this.AddPiece(21514, ControlChar.LineBreak);
    }

    public void WriteSoftBreak(ZenbeMex.Font font)
    {
        if (this.endOfCell)
        {
            this.AddPiece(10785, ControlChar.CellMark);
            return;
        }
        this.AddPiece(21515, ControlChar.LineBreak);
    }

    public void WritePageBreak(ZenbeMex.Font font)
    {
        this.AddPiece(21788, ControlChar.PageBreak);
    }

    public void WriteColumnBreak(ZenbeMex.Font font)
    {
        this.AddPiece(21779, ControlChar.ColumnBreak);
    }

    public void WriteTab(ZenbeMex.Font font)
    {
        this.AddPiece(12803, ControlChar.Tab);
    }

    public void WriteNonBreakingSpace(ZenbeMex.Font font)
    {
        this.AddPiece(9747, ControlChar.NonBreakingSpace, ScriptKind.Other);
    }

    public void WriteSeparator(ZenbeMex.Font font)
    {
        this.AddPiece(9238, ControlChar.SeparatorMark);
    }

    public void WriteMarker(ZenbeMex.Font font)
    {
        this.AddPiece(11799, ControlChar.Marker);
    }

    public void WriteRightToLeftMark(ZenbeMex.Font font)
    {
        ScriptKind script = DocumentHelpers.ResolveScriptOfFont(173, font);
        this.AddPiece(9250, ControlChar.RightToLeftMark, script);
    }

    public bool IsSupported()
    {
        return true;
    }

    public void WriteFieldStart(ZenbeMex.Font font)
    {
        this.AddPiece(9251, ControlChar.FieldStartMark);
    }

    /// <summary>
    /// A field end adds no piece.
    /// </summary>
    void ILayoutCallback.WriteFieldEnd(ZenbeMex.Font font, bool isLast)
    {
    }

    /// <summary>
    /// Kerning applies when the font size is at least the kerning value.
    /// </summary>
    private static bool IsKerningActive(FontProperties props)
    {
        return props.GetSize() >= props.GetKerning();
    }

    private static bool IsCompressedJustification(DocumentBase document)
    {
        ZenbeMex.Settings.JustificationMode mode = document.GetSettings().justificationMode;
        return mode == ZenbeMex.Settings.JustificationMode.Compress || mode == ZenbeMex.Settings.JustificationMode.CompressKana;
    }

    private void FormatAndAppend(string token)
    {
        // The same formatter is reused for every token, and it reorders only in bidi runs that the
        // layout context has not already reordered. Its WasChanged result is kept and applied to
        // every piece AddPieces creates until the next token is formatted.
        this.formatter.Reset(token, this.ShouldReorder(), this.bidi, this.localeIdBi, this.numeralFormat);
        LineSource.Normalize(this.formatter);
        this.textChanged = this.formatter.WasChanged();
        this.emitter.AppendText(this.formatter.GetText(), this.runInfo.Font);
    }

    private bool ShouldReorder()
    {
        return this.bidi && !this.bidiReordered;
    }

    private static bool IsVerticalFontName(string name)
    {
        return StringHelper.IsValid(name) && name[0] == '@';
    }

    /// <summary>
    /// The run's own font name for the script is kept only when the piece is substituted, while
    /// resolvedName prefers the fallback name. The text is cut into chunks, and each chunk becomes
    /// a piece with the same flags and locale.
    /// </summary>
    private void AddPieces(int kind, string text, ScriptKind script, bool lowerCase, bool capsOrOutline, string fallbackName, bool substituted)
    {
        string fontName = this.runInfo.GetFontName(script);
        string resolvedName = fallbackName ?? fontName;
        if (!substituted)
        {
            fontName = null;
        }
        bool rotated = this.verticalText && CharRules.NeedsRotation(resolvedName, text[0]);
        int maxLength = GetMaxChunkLength(script, this.runInfo.Font, this.spacing);
        this.SplitIntoChunks(text, maxLength);
        foreach (string chunk in this.chunks)
        {
            int locale = this.GetLocaleId(script);
            this.pieces.Add(new TextPiece(kind, chunk, script, fontName, resolvedName, lowerCase, capsOrOutline, this.textChanged, rotated, locale));
        }
    }

    private void AddPiece(int kind, string text)
    {
        this.AddPiece(kind, text, ScriptKind.Ascii);
    }

    private void AddPiece(int kind, string text, ScriptKind script)
    {
        this.AddPieces(kind, text, script, false, false, null, false);
    }

    private ScriptKind ResolveScript(string text, ScriptKind script)
    {
        if (this.fixedScript || !this.IsComplexText(text))
        {
            return script;
        }
        return ScriptKind.ComplexScript;
    }

    private bool IsComplexText(string text)
    {
        bool isDigit = CharClassifier.IsDigit(text[0]);
        bool hebrew = LanguageTests.IsHebrew(this.localeIdBi);
        return (this.complexScript && (!isDigit || hebrew)) || (isDigit && hebrew && this.UsesArabicDigits());
    }

    private bool UsesArabicDigits()
    {
        return this.numeralFormat == NumeralFormat.ArabicIndic || this.numeralFormat == NumeralFormat.EasternArabicIndic;
    }

    /// <summary>
    /// Cuts text into chunks of at most length characters, with the last chunk holding the
    /// remainder. Example: with length 3, "abcdefg" gives "abc", "def", "g", and "abcdef" gives
    /// "abc", "def". The chunk list is cleared and reused on each call.
    /// </summary>
    private void SplitIntoChunks(string text, int length)
    {
        this.chunks.Clear();
        int start;
        for (start = 0; start + length < text.Length; start += length)
        {
            this.chunks.Add(text.Substring(start, length));
        }
        this.chunks.Add(text.Substring(start));
    }

    /// <summary>
    /// The limit is int.MaxValue divided by width times size, so length × width × size stays within
    /// int range. Complex script uses the font's SizeBi. A zero product throws
    /// DivideByZeroException.
    /// </summary>
    private static int GetMaxChunkLength(ScriptKind script, ZenbeMex.Font font, int spacing)
    {
        int size = UnitConverter.ToUnits(ColorConverter2.ToTwips(script == ScriptKind.ComplexScript ? font.SizeBi : font.Size));
        int width = Measurer.Measure(spacing);
        return int.MaxValue / (width * size);
    }

    private sealed partial class Splitter : TokenSplitter
    {
        /// <summary>
        /// Splits on the separator given to the base class, while keeping the run's font info and a
        /// default script.
        /// </summary>
        internal Splitter(string separator, FontRunInfo info, ScriptKind script) : base(separator)
        {
            this.info = info;
            this.defaultScript = script;
        }

        private FontRunInfo info;
        private ScriptKind defaultScript;
    }

    private readonly TextRunEmitter emitter;
    private readonly FontRunInfo runInfo;
    private readonly Splitter splitter;
    private readonly PieceList pieces = PieceList.Create();
    private readonly List<string> chunks = new List<string>();
    private readonly TextFormatter formatter = new TextFormatter(string.Empty, false, false, 0, ZenbeMex.Saving.NumeralFormat.System);
    private readonly bool bidi;
    private readonly bool complexScript;
    private readonly int localeId;
    private readonly int localeIdFarEast;
    private readonly int localeIdBi;
    private readonly NumeralFormat numeralFormat;
    private readonly bool useFontFallback;
    private readonly bool rightToLeft;
    private readonly bool fixedScript;
    private readonly bool endOfCell;
    /// <summary>
    /// Not readonly, because each FormatAndAppend updates it for the pieces that follow.
    /// </summary>
    private bool textChanged;
    private readonly int spacing;
    private readonly bool verticalText;
    private readonly IFontFactory fontFactory;
    private readonly bool bidiReordered;
    private int currentIndex;
}
