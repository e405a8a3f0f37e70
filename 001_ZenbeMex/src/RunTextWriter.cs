/*
 * Turns one run's text into a list of ShapeDescriptor segments and then hands them out one at a
 * time. The constructor gathers font, case, locale, bidi and numeral settings from the run, its
 * property bag and the converter. It splits the text with TextSplitter and sends each part either
 * to WriteStringRun or through numeral shaping into a CssStyleWriter built with this instance as
 * its collector. The collector's Write methods add segments through AddSegment, which cuts long
 * text into chunks. Once built, callers call AdvanceSegment and then read the current segment
 * through the Get methods.
 */
using System.Collections.Generic;
using ZenbeMex;
using ZenbeMex.Saving;
using ZenbeMex.Settings;

internal sealed partial class RunTextWriter : IFormattedTextCollector
{
    ////////////////////////////////////////////////////////////////////////////////////////////////////
    // Constructors & Destructor
    ////////////////////////////////////////////////////////////////////////////////////////////////////
    #region Constructors & Destructor
    /// <summary>
    /// An initializing constructor.
    /// </summary>
    /// <param name="_run">The <see cref="Inline"/> instance.</param>
    /// <param name="_props">The run properties.</param>
    /// <param name="_sourceText">The source text.</param>
    /// <param name="_converter">The node converter.</param>
    internal RunTextWriter(Inline _run, PropertyBag4 _props, string _sourceText, NodeConverter _converter)
    {
        m_fontResolver = _run.Document.GetFontResolver();
        m_fsc = new LayoutContext2(_props, _run, m_fontResolver);
        m_numeralFormat = _converter.GetFontProvider().GetNumeralFormat();
        m_allowFontSubstitution = _converter.GetFontProvider().IsFontSubstitutionAllowed();
        m_tokenizer = new ControlCharToken(ControlChar.EndOfCellMark, m_fsc, ScriptClass.Ascii);
        // The run counts as vertical when the converter reports keep-with-next or its font name
        // starts with '@'; this turns on the per-character rotation check in AddSegment.
        m_isVertical = _converter.IsKeepWithNext() || IsVerticalFontName(m_fsc.FontName);

        // The cast is guarded by the node type, so only plain runs can set the italic flag that
        // makes ResolveScript keep the requested script.
        if (_run.NodeType == NodeType.Run)
            m_isItalicStyle = ((Run)_run).HasItalicWordArtEffect();

        // Decides whether WriteLineOrCellBreak emits the end-of-cell mark or a line break.
        m_isEmptyMark = _run.ParentParagraph != null && _run.ParentParagraph.IsEndOfCell;

        m_isBidi = _props.BidiFlag().IsOn();
        // A bidi run always counts as complex script.
        m_isComplexScript = m_isBidi || _props.ComplexScriptFlag().IsOn();
        // GetLocaleId picks one of these three ids for each segment.
        m_localeId = _props.Indent1();
        m_localeIdBi = _props.Width();
        m_localeIdFarEast = _props.Indent2();
        m_scaling = LayoutConverter.ClampWidth(_props.Scaling());
        m_suppressBidiNumerals = _converter.GetFontProvider().IsBidiNumeralsSuppressed();

        // Built before the parts loop because AddNumeralText writes through it; it is cleared at
        // the end of the constructor, so numeral text can only be added during construction.
        m_wsWordsCtrl = new CssStyleWriter(this, _converter.GetCompatibilityOptions(), CollectMode.Forward);

        bool isSmallCaps = m_fsc.IsSmallCaps;
        bool isAllCaps = m_fsc.IsAllCaps;
        bool isOutline = ExceedsOutlineLevel(_props);
        bool useArabicNumerals = m_isBidi || IsArabicNumeralFormat();
        bool isCompressed = IsCompressJustification(_run.Document);
        bool balanceWidth = _converter.GetCompatibilityOptions().BalanceSingleByteDoubleByteWidth;
        FontState state = new FontState(isSmallCaps, isAllCaps, m_isVertical, isOutline, isCompressed,
                                        m_localeIdBi, useArabicNumerals, _converter.IsSuppressSpacing(),
                                        m_fsc.CurrentFont, balanceWidth);

        TextSplitter splitter = new TextSplitter(_sourceText, state);
        List<string> parts = splitter.GetParts();
        m_isTrailingSpaced = splitter.IsTrailingSpaced();

        // Only special characters inside a footnote take their script from FootnoteNumbering, and
        // that script applies only to parts sent straight to WriteStringRun.
        ScriptClass script = ScriptClass.Ascii;
        if (_run.NodeType == NodeType.SpecialChar)
        {
            Node node = _run.GetAncestor(NodeType.Footnote);
            if (node != null)
                script = FootnoteNumbering.GetFootnoteScript(node);
        }

        foreach (string part in parts)
        {
            // Parts starting with one of these characters go to WriteStringRun with the current
            // font; every other part takes the numeral-shaping path.
            switch (part[0])
            {
                case '\u0002':
                case '\u0005':
                case ' ':
                case '\u2002':
                case '\u200E':
                case '\u200F':
                    WriteStringRun(m_fsc.CurrentFont, part, script);
                    break;
                default:
                    AddNumeralText(part);
                    break;
            }
        }

        // Sits before the first segment, so the first AdvanceSegment call moves to index 0.
        m_index = -1;
        m_wsWordsCtrl = null;
    }
    #endregion

    ////////////////////////////////////////////////////////////////////////////////////////////////////
    // Segment access
    ////////////////////////////////////////////////////////////////////////////////////////////////////
    #region Segment access

    public bool AdvanceSegment()
    {
        // Pre-increments, so with two segments the calls return true, true, false; reading the
        // current segment after false indexes past the end.
        return ++m_index < m_items.Count();
    }

    internal ScriptClass GetSegmentScript()
    {
        return CurrentSegmentInfo().kind;
    }

    internal string GetSegmentLabel()
    {
        return CurrentSegmentInfo().title;
    }

    internal int GetSegmentWidth()
    {
        return CurrentSegment().Index;
    }

    internal bool IsTrailingSpaced()
    {
        return m_isTrailingSpaced;
    }

    public string GetSegmentText()
    {
        return CurrentSegment().Name;
    }

    private ShapeDescriptor CurrentSegment()
    {
        return m_items[m_index];
    }

    internal Descriptor3 CurrentSegmentInfo()
    {
        return CurrentSegment().Options;
    }

    internal int GetCurrentWidth()
    {
        // Recomputes the locale id from the current segment's script, using this run's ids.
        return GetLocaleId(GetSegmentScript());
    }

    private int GetLocaleId(ScriptClass _script)
    {
        // Far-east script wins even in a bidi run; otherwise any bidi run uses the bidi id,
        // whatever the script.
        if (_script == ScriptClass.FarEast)
            return m_localeIdFarEast;

        if (_script == ScriptClass.ComplexScript || m_isBidi)
            return m_localeIdBi;

        return m_localeId;
    }
    #endregion

    ////////////////////////////////////////////////////////////////////////////////////////////////////
    // IFormattedTextCollector implementation
    ////////////////////////////////////////////////////////////////////////////////////////////////////
    #region IFormattedTextCollector implementation

    public void WriteStringRun(Font _fontObject, string _text, ScriptClass _script)
    {
        // Empty text adds no segment.
        if (0 >= _text.Length)
            return;

        char firstChar = _text[0];
        int charKind = NodeTypes.GetCharKind(firstChar);
        // The characters 5 and 2 are leading characters that the constructor also routes here;
        // they skip tokenizing and the missing-glyph check.
        bool isMarkedChar = firstChar == 5 || firstChar == 2;
        ScriptClass script = _script;

        // A requested complex script falls back to Ascii unless the run is complex script, or the
        // numeral format is Arabic-Indic and the text starts with a digit; any other script may
        // instead be promoted by ResolveScript.
        if (_script == ScriptClass.ComplexScript)
        {
            if (!m_isComplexScript && (!IsArabicNumeralFormat() || !CharClassifier2.IsDigit(_text[0])))
                script = ScriptClass.Ascii;
        }
        else
        {
            script = ResolveScript(_text, _script);
        }

        // Text of kind 9217 is broken into tokens, each added with that same kind; other kinds go
        // whole to AddCharText, which resolves the font from the first character.
        if (charKind == 9217 && !isMarkedChar)
        {
            AddTokenizedText(_text, script);
            return;
        }

        AddCharText(_text, script, charKind, !isMarkedChar);
    }

    public void WriteLineBreak(Font _fontObject)
    {
        AddControl(21514, ControlChar.LineBreak);
    }

    public void WriteLineOrCellBreak(Font _fontObject)
    {
        // In an end-of-cell paragraph the break becomes the end-of-cell mark; otherwise it is a
        // line break whose kind differs from WriteLineBreak's.
        if (m_isEmptyMark)
        {
            AddControl(10785, ControlChar.EndOfCellMark);
            return;
        }

        AddControl(21515, ControlChar.LineBreak);
    }

    public void WritePageBreak(Font _fontObject)
    {
        AddControl(21788, ControlChar.PageBreak);
    }

    public void WriteColumnBreak(Font _fontObject)
    {
        AddControl(21779, ControlChar.ColumnBreak);
    }

    public void WriteTab(Font _fontObject)
    {
        AddControl(12803, ControlChar.Tab);
    }

    public void WriteNonBreakingSpace(Font _fontObject)
    {
        AddControl(9747, ControlChar.NonBreakingSpace, ScriptClass.Other);
    }

    public void WriteFieldStart(Font _fontObject)
    {
        AddControl(9238, ControlChar.FieldStartMark);
    }

    public void WriteFieldSeparator(Font _fontObject)
    {
        AddControl(11799, ControlChar.FieldSeparatorMark);
    }

    public void WriteOptionalHyphen(Font _fontObject)
    {
        // The script is resolved for code point 173 with the given font, not fixed.
        ScriptClass script = CharacterScripts.GetScript(173, _fontObject);
        AddControl(9250, ControlChar.OptionalHyphenMark, script);
    }

    public bool IsSupported()
    {
        return true;
    }

    public void WriteSpecialMark(Font _fontObject)
    {
        AddControl(9251, ControlChar.SpecialMark);
    }

    /// <summary>
    /// Custom marks add no segment.
    /// </summary>
    void IFormattedTextCollector.WriteCustomMark(Font _fontObject, bool _isStartMark)
    {
    }
    #endregion

    ////////////////////////////////////////////////////////////////////////////////////////////////////
    // Internal members
    ////////////////////////////////////////////////////////////////////////////////////////////////////
    #region Internal members

    private int m_index;

    private readonly CssStyleWriter m_wsWordsCtrl;

    private readonly LayoutContext2 m_fsc;

    private readonly ControlCharToken m_tokenizer;

    private readonly bool m_isBidi;

    private readonly bool m_isComplexScript;

    private readonly int m_localeId;

    private readonly int m_localeIdFarEast;

    private readonly int m_localeIdBi;

    private readonly NumeralFormat m_numeralFormat;

    private readonly bool m_allowFontSubstitution;

    private readonly bool m_isTrailingSpaced;

    private readonly bool m_isItalicStyle;

    private readonly bool m_isEmptyMark;

    private bool m_condensing;

    private readonly int m_scaling;

    private readonly bool m_isVertical;

    private readonly IFontResolver m_fontResolver;

    private readonly bool m_suppressBidiNumerals;

    private readonly ItemList3 m_items = ItemList3.Create();

    private readonly List<string> m_chunks = new List<string>();

    private readonly NumeralShaper m_numeralText =
        new NumeralShaper(string.Empty, false, false, 0, NumeralFormat.System);

    private void AddTokenizedText(string _text, ScriptClass _script)
    {
        // One tokenizer is reused for every call; Reset gives it the new text and script before
        // iterating.
        m_tokenizer.Reset(_text, m_fsc, _script);
        while (m_tokenizer.MoveNext())
        {
            string token = m_tokenizer.Current();
            string fontName = m_tokenizer.HasRunProperties()
                                  ? ResolveSubstituteFont(token, m_tokenizer.RunProperties())
                                  : null;
            // Small caps apply only to tokens that start lowercase, while the case-changed flag
            // covers small or all caps whenever the first character is cased.
            bool isSmallCaps = m_fsc.IsSmallCaps && char.IsLower(token, 0);
            bool isCaseChanged = (m_fsc.IsSmallCaps || m_fsc.IsAllCaps) && !CharHelper.IsUncased(token[0]);
            bool isSubstituted = m_allowFontSubstitution && m_tokenizer.IsSubstitutable();
            AddSegment(9217, token, _script, isSmallCaps, isCaseChanged, fontName, isSubstituted);
        }
    }

    private void AddCharText(string _text, ScriptClass _script, int _charKind, bool _checkGlyph)
    {
        int charCode;
        TextRunProperties runProperties;
        string fontName = null;
        bool isSubstituted = false;
        bool isSmallCaps = _charKind == 10754 && m_fsc.IsSmallCaps;

        charCode = _text[0];
        runProperties = m_fsc.ResolveFont(charCode, _script);
        // A fallback font is looked up only when the resolved font lacks a glyph for the first
        // character; the substitution flag also needs permission and CanSubstitute.
        if (_checkGlyph && CharacterMatcher.IsMissingGlyph(charCode, runProperties))
        {
            fontName = ResolveSubstituteFont(_text, runProperties);
            isSubstituted = m_allowFontSubstitution && CharacterMatcher.CanSubstitute(charCode, runProperties);
        }

        // Character 10 becomes U+2003 only after its font was resolved, so the font choice still
        // reflects the original character.
        if (charCode == 10)
            _text = '\u2003'.ToString();

        AddSegment(_charKind, _text, _script, isSmallCaps, false, fontName, isSubstituted);
    }

    private string ResolveSubstituteFont(string _text, TextRunProperties _runProperties)
    {
        // Null when no fallback is found, which AddSegment treats as having no substitute.
        TextRunProperties fallback = m_fontResolver.FindFallbackFont(_runProperties, CharAppender.CodePointAt(_text, 0), true);
        if (fallback == null)
            return null;

        return fallback.GetTitle();
    }

    private static bool ExceedsOutlineLevel(PropertyBag4 _props)
    {
        return _props.OutlineLevel() >= _props.MaxOutlineLevel();
    }

    private static bool IsCompressJustification(DocumentBase _document)
    {
        JustificationMode mode = _document.GetTypographySettings().JustificationMode;
        return mode == JustificationMode.Compress || mode == JustificationMode.CompressKana;
    }

    private void AddNumeralText(string _text)
    {
        m_numeralText.Reset(_text, IsBidiNumerals(), m_isBidi, m_localeIdBi, m_numeralFormat);
        RunReader.Shape(m_numeralText);
        // Kept in a field, so every segment added afterwards, by either path, carries this flag
        // until the next numeral part resets it.
        m_condensing = m_numeralText.IsChanged();
        m_wsWordsCtrl.AppendText(m_numeralText.GetText(), m_fsc.CurrentFont);
    }

    private bool IsBidiNumerals()
    {
        return m_isBidi && !m_suppressBidiNumerals;
    }

    private static bool IsVerticalFontName(string _fontName)
    {
        return StringHelper.HasChars(_fontName) && _fontName[0] == '@';
    }

    private void AddSegment(int _charKind, string _text, ScriptClass _script, bool _isSmallCaps,
                            bool _isCaseChanged, string _substituteFont, bool _isSubstituted)
    {
        string fontName = m_fsc.ResolveFontName(_script);
        // A substitute, when found, is used as the actual font and for the rotation check; the
        // stored font name stays null unless substitution is flagged.
        string actualFontName = _substituteFont ?? fontName;
        if (!_isSubstituted)
            fontName = null;

        bool isRotated = m_isVertical && CompressionRuleTables.IsRotated(actualFontName, _text[0]);
        // Every chunk gets the same attributes; only the text differs.
        int maxLength = GetMaxChunkLength(_script, m_fsc.CurrentFont, m_scaling);
        SplitIntoChunks(_text, maxLength);
        foreach (string chunk in m_chunks)
        {
            int localeId = GetLocaleId(_script);
            m_items.Add(new ShapeDescriptor(_charKind, chunk, _script, fontName, actualFontName, _isSmallCaps,
                                            _isCaseChanged, m_condensing, isRotated, localeId));
        }
    }

    private void AddControl(int _charKind, string _text)
    {
        AddControl(_charKind, _text, ScriptClass.Ascii);
    }

    private void AddControl(int _charKind, string _text, ScriptClass _script)
    {
        AddSegment(_charKind, _text, _script, false, false, null, false);
    }

    private ScriptClass ResolveScript(string _text, ScriptClass _script)
    {
        if (m_isItalicStyle || !IsComplexScriptText(_text))
            return _script;

        return ScriptClass.ComplexScript;
    }

    private bool IsComplexScriptText(string _text)
    {
        bool isDigit = CharClassifier2.IsDigit(_text[0]);
        bool isBidiLanguage = EditingLanguageCheck.IsBidiLanguage(m_localeIdBi);
        // By operator precedence this reads (complex && (!digit | bidiLanguage)) || ((digit &
        // bidiLanguage) && arabicFormat): in a complex run non-digits always qualify and digits
        // need a bidi locale; outside one a digit needs both a bidi locale and an Arabic-Indic
        // format.
        return m_isComplexScript && !isDigit | isBidiLanguage || isDigit & isBidiLanguage && IsArabicNumeralFormat();
    }

    private bool IsArabicNumeralFormat()
    {
        return m_numeralFormat == NumeralFormat.ArabicIndic || m_numeralFormat == NumeralFormat.EasternArabicIndic;
    }

    private void SplitIntoChunks(string _text, int _chunkLength)
    {
        m_chunks.Clear();
        int start = 0;
        // With 10 characters and a length of 4, the loop adds two 4-character chunks and the tail
        // adds 2; with 8 characters it gives 4 and 4, and empty text gives one empty chunk.
        for (; start + _chunkLength < _text.Length; start += _chunkLength)
            m_chunks.Add(_text.Substring(start, _chunkLength));

        m_chunks.Add(_text.Substring(start));
    }

    private static int GetMaxChunkLength(ScriptClass _script, Font _fontObject, int _scaling)
    {
        int size = UnitConverter4.PointsToUnits(
            LayoutConverter.ClampPoints(_script == ScriptClass.ComplexScript ? _fontObject.SizeBi : _fontObject.Size));
        int factor = PercentageCalculator.ReduceToFactor(_scaling);
        // The limit shrinks as font size and scaling grow; a product of 240 gives 2147483647 / 240
        // = 8947848 characters per chunk.
        return int.MaxValue / (factor * size);
    }
    #endregion

    private sealed partial class ControlCharToken : TokenizerBase
    {
        private LayoutContext2 m_context;
        private ScriptClass m_script;

        /// <summary>
        /// Keeps the layout context and script alongside the text passed to the base tokenizer.
        /// </summary>
        internal ControlCharToken(string _text, LayoutContext2 _context, ScriptClass _script)
            : base(_text)
        {
            m_context = _context;
            m_script = _script;
        }
    }
}
