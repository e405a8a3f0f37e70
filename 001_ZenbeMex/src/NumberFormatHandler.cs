/*
 * Maps named keyword tokens read from a ByteBuffer3 onto character formatting values kept in a
 * FontProperties bag under integer keys. TryApplyKeywordProperty is the main entry. It first tries
 * font selection and reset, returns false while the reader is skipping, then compares the token
 * name against a chain of looked-up strings, and falls back to math handling when nothing matches.
 * TryApplyEnumProperty covers underline and texture names. Writes go to the FontProperties of the
 * injected host, or of the current scope when none was given; border, leader and layout state
 * carry across calls, so later tokens modify what earlier ones created.
 */
using System;

using ZenbeMex;
using ZenbeMex.Settings;
using ZenbeMex.XAttr;

/// <summary>
/// Processes font formatting properties.
/// </summary>
internal sealed class NumberFormatHandler : ElementReaderBase
{
    /// <summary>
    /// Optional target whose FontProps receive every property write; it stays null with the
    /// single-argument constructor, and GetHost then falls back to the current scope.
    /// </summary>
    [LinkAttribute]
    private readonly IListFormatHost host;
    /// <summary>
    /// Border created by the box token; only its own color tokens touch it directly, and it is also
    /// made currentBorder when created.
    /// </summary>
    private BorderDescriptor primaryBorder;
    /// <summary>
    /// Most recently created border; color and inserted/deleted tokens act on it and are silently
    /// ignored while it is null.
    /// </summary>
    private BorderDescriptor currentBorder;
    /// <summary>
    /// Leader chosen by a leader token, consumed by the next absolute-position tab and reset to
    /// None there and in ResetCharacterDefaults.
    /// </summary>
    private TabLeaderKind tabLeader;

    internal NumberFormatHandler(ParserContext d) : base(d)
    {
    }

    /// <summary>
    /// Binds all property writes to e instead of the current scope, while scope state such as font
    /// ids still goes to the current scope.
    /// </summary>
    internal NumberFormatHandler(ParserContext d, IListFormatHost e) : base(d)
    {
        host = e;
    }

    protected override bool TryApplyKeywordProperty(ByteBuffer3 d)
    {
        // Font selection and reset tokens run before the skipping check, so they are applied even
        // while the reader is skipping.
        if (this.TryApplyFontKeyword(d))
            return true;

        // While skipping, any token not handled above is reported as unhandled.
        if (IsSkipping())
            return false;

        // The name is compared against each looked-up string in turn and the first match wins, so
        // a name matching two branches only reaches the earlier one.
        string x = d.GetName();
        if (x == StringTable2.Lookup(-2076633552))
            this.GetProperties().SetValue(310, (TextEffect)d.GetInt());
        else if (x == StringTable2.Lookup(-2076633568))
            this.GetProperties().SetValue(120, d.GetOnOff());
        else if (x == StringTable2.Lookup(-2076633508))
            this.GetProperties().SetValue(290, d.GetInt());
        else if (x == StringTable2.Lookup(-2076633534))
            this.GetProperties().SetValue(170, d.GetOnOff());
        else if (x == StringTable2.Lookup(-2076633474))
            this.GetProperties().SetValue(180, d.GetOnOff());
        else if (x == StringTable2.Lookup(-2076633494))
            this.GetProperties().SetValue(440, BoolValueWrapper.TrueValue);
        else if (x == StringTable2.Lookup(-2076633445))
            this.GetProperties().SetValue(90, d.GetOnOff());
        else if (x == StringTable2.Lookup(-2076633449))
            this.GetProperties().SetValue(110, d.GetOnOff());
        else if (x == StringTable2.Lookup(-2076633470))
            this.GetProperties().SetValue(100, d.GetOnOff());
        else if (x == StringTable2.Lookup(-2076783620))
            this.GetProperties().SetValue(130, d.GetOnOff());
        else if (x == StringTable2.Lookup(-2076633410))
            this.GetProperties().SetValue(132, BoolValueWrapper.TrueValue);
        else if (x == StringTable2.Lookup(-2076621590))
            this.GetProperties().SetValue(50, GetContext().GetValue(d.GetInt(), 10));
        else if (x == StringTable2.Lookup(-2076633427))
        {
            // The same index n reads both the stored token entry and its theme color;
            // ApplyThemeColor removes the theme keys when that color is null.
            int n = d.GetInt();
            this.GetProperties().SetValue(160, GetContext().GetTokenBuffer()[n]);
            ThemeColorInfo info = GetContext().GetTokenBuffer().GetThemeColor(n);
            this.ApplyThemeColor(info);
        }
        else if (x == StringTable2.Lookup(-2076633381))
            this.GetProperties().SetValue(40, d.GetInt());
        else if (x == StringTable2.Lookup(-2076633388))
            this.GetProperties().SetValue(30, d.GetInt());
        else if (x == StringTable2.Lookup(-2076633404))
            this.GetProperties().SetValue(20, GetContext().GetTokenBuffer()[d.GetInt()]);
        else if (x == StringTable2.Lookup(-2076633365))
            this.GetProperties().SetValue(450, GetContext().GetTokenBuffer()[d.GetInt()]);
        else if (x == StringTable2.Lookup(-2076633376))
            this.GetProperties().SetValue(80, d.GetOnOff());
        else if (x == StringTable2.Lookup(-2076636910))
            this.GetProperties().SetValue(300, d.GetOnOff());
        else if (x == StringTable2.Lookup(-2076636925))
            this.GetProperties().SetValue(220, d.GetInt());
        else if (x == StringTable2.Lookup(-2076636868))
            this.GetProperties().SetValue(45, (BorderSides)d.GetInt());
        else if (x == StringTable2.Lookup(-2076636887))
            GetContext().ApplyBorder(this.GetProperties(), 360);
        else if (x == StringTable2.Lookup(-2076636837))
            this.GetProperties().SetValue(210, FontEmphasis.Subscript);
        else if (x == StringTable2.Lookup(-2076636848))
            this.GetProperties().SetValue(210, FontEmphasis.Superscript);
        else if (x == StringTable2.Lookup(-2076636861))
            this.GetProperties().SetValue(210, FontEmphasis.Baseline);
        else if (x == StringTable2.Lookup(-2076636815))
        {
            // Direction tokens set the slot state, store a boolean under 265 and mark direction as
            // seen, which stops SetSlotValue from mirroring later values into the opposite key.
            GetScope().GetFontSlotState().SetLeftToRight();
            this.GetProperties().SetValue(265, BoolValueWrapper.FalseValue);
            GetScope().GetDirectionState().SetDirectionSeen(true);
        }
        else if (x == StringTable2.Lookup(-2076636820))
        {
            GetScope().GetFontSlotState().SetRightToLeft();
            this.GetProperties().SetValue(265, BoolValueWrapper.TrueValue);
            GetScope().GetDirectionState().SetDirectionSeen(true);
        }
        else if (x == StringTable2.Lookup(-2076636769))
        {
            // The flag goes to the slot state, which decides in SetSlotValue and SetLanguageValue
            // whether the bidi key is used, and to key 268, whose presence makes
            // ApplyComplexScriptFont skip.
            bool complexScript = d.GetBool();
            GetScope().GetFontSlotState().SetComplexScript(complexScript);
            this.GetProperties().SetValue(268, BoolValueWrapper.FromValue(complexScript));
        }
        else if (x == StringTable2.Lookup(-2076636780))
            GetScope().GetFontSlotState().SelectLowAnsi();
        else if (x == StringTable2.Lookup(-2076636800))
            GetScope().GetFontSlotState().SelectHighAnsi();
        else if (x == StringTable2.Lookup(-2076636740))
            GetScope().GetFontSlotState().SelectDoubleByte();
        else if (x == StringTable2.Lookup(-2076636760) || x == StringTable2.Lookup(-2076636709))
        {
            // 1024 sets key 440 instead of a language; otherwise SetLanguageValue picks 340 or
            // 380, and only when it chose 340 is the language also recorded on the scope.
            int language = d.GetInt();
            if (language == 1024)
                this.GetProperties().SetValue(440, BoolValueWrapper.TrueValue);
            else if (this.SetLanguageValue(380, 340, language) == 340)
                GetScope().SetComplexLanguage(language);
        }
        else if (x == StringTable2.Lookup(-2076636713))
        {
            // Same 1024 rule as above; otherwise 340 is set only for values PropertyHelper
            // accepts, while 390 receives the raw value either way.
            int language = d.GetInt();
            if (language == 1024)
                this.GetProperties().SetValue(440, BoolValueWrapper.TrueValue);
            else
            {
                if (PropertyHelper.IsValidLanguage(language))
                    this.GetProperties().SetValue(340, language);
                this.GetProperties().SetValue(390, language);
            }
        }
        else if (x == StringTable2.Lookup(-2076636735))
            this.SetLanguageValue(380, 340, d.GetInt());
        else if (x == StringTable2.Lookup(-2076636685))
            this.GetProperties().SetValue(390, d.GetInt());
        else if (x == StringTable2.Lookup(-2076636701) || x == StringTable2.Lookup(-2076637159))
        {
            // Without a parameter the size defaults to 24; out-of-range codes are clamped with 24
            // as fallback, then written through SetSlotValue so key 350 may receive the same
            // value.
            int size = d.GetParameterLength() > 0 ? d.GetInt() : 24;
            if (FontUtilities.IsOutOfRangeCode(size))
                size = FontUtilities.ClampCode(size, 24);
            this.SetSlotValue(190, size);
        }
        else if (x == StringTable2.Lookup(-2076722726) || x == StringTable2.Lookup(-2076637162))
            this.SetSlotValue(60, d.GetOnOff());
        else if (x == StringTable2.Lookup(-2076803493) || x == StringTable2.Lookup(-2076637172))
            this.SetSlotValue(70, d.GetOnOff());
        else if (x == StringTable2.Lookup(-2076806881))
            this.GetProperties().SetValue(200, d.GetInt());
        else if (x == StringTable2.Lookup(-2076637126))
            this.GetProperties().SetValue(200, -d.GetInt());
        else if (x == StringTable2.Lookup(-2076637136))
            this.GetProperties().SetValue(150, PropertyHelper.ConvertPosition(d.GetInt()));
        else if (x == StringTable2.Lookup(-2076637149))
            this.GetProperties().SetValue(150, d.GetInt());
        else if (x == StringTable2.Lookup(-2076637092))
            TextureHelper.ApplyPattern(GetShading(), d);
        else if (x == StringTable2.Lookup(-2076637107))
            TextureHelper.ApplyForegroundColor(GetContext(), GetShading(), d);
        else if (x == StringTable2.Lookup(-2076637058))
            TextureHelper.ApplyBackgroundColor(GetContext(), GetShading(), d);
        else if (x == StringTable2.Lookup(-2076637073))
        {
            // A new Single border replaces currentBorder but leaves primaryBorder untouched, so
            // box color tokens still reach the older box border.
            currentBorder = new BorderDescriptor(BorderType2.Single);
            this.GetProperties().SetValue(14, currentBorder);
        }
        else if (x == StringTable2.Lookup(-2076637032) || x == StringTable2.Lookup(-2076637046))
        {
            // Colors here come from the context's list table indexed by the parameter; an
            // out-of-range index is not checked before the lookup.
            if (currentBorder != null)
                currentBorder.SetColor(GetContext().GetListTable()[d.GetInt()]);
        }
        else if (x == StringTable2.Lookup(-2076636997) || x == StringTable2.Lookup(-2076637003))
        {
            if (currentBorder != null)
                currentBorder.SetColor(PropertyHelper.ColorFromRgb(d.GetInt()));
        }
        else if (x == StringTable2.Lookup(-2076637018))
        {
            if (currentBorder != null)
            {
                // Marking as inserted removes key 12 and stores under 13 a CopyableNode built from
                // the current border's color and type.
                this.GetProperties().Remove(12);
                CopyableNode node = new CopyableNode(ChangeKind.Inserted, currentBorder.GetColor(), currentBorder.GetBorderType());
                this.GetProperties().SetValue(13, node);
            }
        }
        else if (x == StringTable2.Lookup(-2076636973))
        {
            if (currentBorder != null)
            {
                // Marking as deleted removes key 14 and stores under 15 a node built the same way
                // with ChangeKind.Deleted.
                this.GetProperties().Remove(14);
                CopyableNode node = new CopyableNode(ChangeKind.Deleted, currentBorder.GetColor(), currentBorder.GetBorderType());
                this.GetProperties().SetValue(15, node);
            }
        }
        else if (x == StringTable2.Lookup(-2076636984))
        {
            // A Box border becomes both primaryBorder and currentBorder, so later current-border
            // color tokens recolor it as well.
            primaryBorder = new BorderDescriptor(BorderType2.Box);
            currentBorder = primaryBorder;
            this.GetProperties().SetValue(12, primaryBorder);
        }
        else if (x == StringTable2.Lookup(-2076636935))
        {
            if (primaryBorder != null)
                primaryBorder.SetColor(GetContext().GetListTable()[d.GetInt()]);
        }
        else if (x == StringTable2.Lookup(-2076636945))
        {
            if (primaryBorder != null)
                primaryBorder.SetColor(PropertyHelper.ColorFromRgb(d.GetInt()));
        }
        else if (x == StringTable2.Lookup(-2076636387) || x == StringTable2.Lookup(-2076636402)
            || x == StringTable2.Lookup(-2076636360) || x == StringTable2.Lookup(-2076636369)
            || x == StringTable2.Lookup(-2076636321))
            this.GetProperties().SetValue(770, FormattingNameMap.ParseEmphasisMark(d.GetName()));
        else if (x == StringTable2.Lookup(-2076636340))
        {
            // -1 means inherit from the context's current format and does nothing when none
            // exists. Example: 0 yields a state with value false; -1 with a current format copies
            // its value, and its id when a new state is created.
            int value = d.GetInt();
            bool inherit = value == -1;
            LayoutState6 current = GetContext().GetCurrentFormat();
            if (!inherit || current != null)
            {
                LayoutState6 state = this.GetOrCreateLayoutState(inherit ? current : null);
                state.SetValueSpecified(true);
                state.SetValue(inherit ? current.GetValue() : value != 0);
                GetContext().SetCurrentFormat(state);
            }
        }
        else if (x == StringTable2.Lookup(-2076636292))
        {
            // Same pattern for the pending format and its kind: -1 inherits the pending kind, any
            // other value is cast to SpacingKind, and the resulting state becomes the pending
            // format.
            int kind = d.GetInt();
            bool inherit = kind == -1;
            LayoutState6 pending = GetContext().GetPendingFormat();
            if (!inherit || pending != null)
            {
                LayoutState6 state = this.GetOrCreateLayoutState(inherit ? pending : null);
                state.SetKindSpecified(true);
                state.SetKind(inherit ? pending.GetKind() : (SpacingKind)kind);
                GetContext().SetPendingFormat(state);
            }
        }
        else if (x == StringTable2.Lookup(-2076636308) || x == StringTable2.Lookup(-2076636260)
            || x == StringTable2.Lookup(-2076636286) || x == StringTable2.Lookup(-2076636233)
            || x == StringTable2.Lookup(-2076636250))
            tabLeader = PropertyHelper.ParseLeader(d.GetName());
        else if (x == StringTable2.Lookup(-2076636203) || x == StringTable2.Lookup(-2076636220)
            || x == StringTable2.Lookup(-2076636181) || x == StringTable2.Lookup(-2076636646)
            || x == StringTable2.Lookup(-2076636663) || x == StringTable2.Lookup(-2076636616))
            this.InsertAbsolutePositionTab(d.GetName());
        else if (x == StringTable2.Lookup(-2076636625))
            this.GetProperties().SetFlag(true);
        else if (x == StringTable2.Lookup(-2076636581))
            this.GetProperties().SetMathVariant((MathVariant)d.GetInt());
        else if (x == StringTable2.Lookup(-2076636585))
            this.GetProperties().SetFontStyle((FontStyle2)d.GetInt());
        else if (x == StringTable2.Lookup(-2076636605))
            GetContext().SetTableColor(GetContext().GetListTable()[d.GetInt()]);
        else if (x == StringTable2.Lookup(-2076636547))
            GetContext().SetRgbColor(PropertyHelper.ColorFromRgb(d.GetInt()));
        else if (x == StringTable2.Lookup(-2076634372))
            this.GetProperties().SetValue(10, BoolValueWrapper.TrueValue);
        else if (x == StringTable2.Lookup(-2076636561))
        {
            // -1 means inherit; inherit or 0 with a negative section code page does nothing.
            // Example: style code 3 and code page 1252 store (1252, 4), raise the style code to 4
            // and record 1252; a later -1 stores (1252, 4) again without incrementing.
            int codePage = d.GetInt();
            bool inherit = codePage == -1;
            if (!((inherit || codePage == 0) && GetContext().GetSectionCodePage() < 0))
            {
                int first = inherit ? GetContext().GetSectionCodePage() : codePage;
                int second = GetContext().GetStyleCode() + (!inherit ? 1 : 0);
                this.GetProperties().SetValue(880, new IntPoint(first, second));
                if (!inherit)
                {
                    ParserContext context = GetContext();
                    int styleCode = context.GetStyleCode();
                    context.SetStyleCode(styleCode + 1);
                    GetContext().SetSectionCodePage(codePage);
                }
            }
        }
        else if (x == StringTable2.Lookup(-2076636520))
            this.GetProperties().SetValue(400, PropertyHelper.ToScriptKind(d.GetInt()));
        else if (x == StringTable2.Lookup(-2076636533))
            this.GetProperties().ApplyOnOff(d.GetOnOff());
        else
            return this.TryApplyMathKeyword(d);

        // Every matched branch reaches here, including ones whose null guard skipped the write, so
        // a recognized token always reports as handled.
        return true;
    }

    /// <summary>
    /// Returns the properties' existing layout state unchanged when one is set, ignoring d;
    /// otherwise creates and attaches one, taking d's id or a freshly incremented default font id.
    /// Example: default id 5 becomes 6 and the new state gets id 6.
    /// </summary>
    private LayoutState6 GetOrCreateLayoutState(LayoutState6 d)
    {
        if (this.GetProperties().GetLayoutState() != null)
            return this.GetProperties().GetLayoutState();

        LayoutState6 state = new LayoutState6();
        this.GetProperties().SetLayoutState(state);

        if (d != null)
        {
            state.SetId(d.GetId());
        }
        else
        {
            ParserContext context = GetContext();
            int id = context.GetDefaultFontId();
            context.SetDefaultFontId(id + 1);
            state.SetId(GetContext().GetDefaultFontId());
        }
        return state;
    }

    /// <summary>
    /// Returns true for the reset token and for the two font-id tokens, false for anything else so
    /// the caller continues its own matching.
    /// </summary>
    private bool TryApplyFontKeyword(ByteBuffer3 d)
    {
        bool val = true;

        string x = d.GetName();
        if (x == StringTable2.Lookup(-2076636538))
            this.ResetCharacterDefaults();
        else
        {
            if (x == StringTable2.Lookup(-2076722781) || x == StringTable2.Lookup(-2076636495))
            {
                // The name is read again to tell the alternate variant from the plain one; flag
                // true routes the id to the alternate slot and suppresses script-kind writes in
                // ApplyFont.
                bool flag = d.GetName() == StringTable2.Lookup(-2076636495);
                int n = d.GetInt();
                // Scope font ids are only updated outside notes and headers, but the font is
                // applied to the properties in either case.
                if (!GetContext().IsInNoteOrHeader())
                {
                    if (flag)
                        GetScope().SetAlternateFontId(n);
                    else
                        GetScope().SetFontId(n);
                }

                this.ApplyFont(n, flag);
            }
            else
                val = false;
        }

        return val;
    }

    /// <summary>
    /// Chooses bidiKey when the language is bidi or the slot state is complex script, otherwise
    /// defaultKey, and returns the chosen key so callers can tell which was written.
    /// </summary>
    private int SetLanguageValue(int defaultKey, int bidiKey, int language)
    {
        int key = IsBidiLanguage(language) || GetScope().GetFontSlotState().IsComplexScript() ? bidiKey : defaultKey;
        this.GetProperties().SetValue(key, language);
        return key;
    }

    /// <summary>
    /// Writes to key or its bidi counterpart depending on the complex-script flag; until a
    /// direction token is seen, and outside comment and footnote elements, the other key gets the
    /// same value. Example: key 190 with complex script off writes 190 and also 350.
    /// </summary>
    private void SetSlotValue(int key, object value)
    {
        int bidiKey = GetBidiKey(key);
        int target = GetScope().GetFontSlotState().IsComplexScript() ? bidiKey : key;
        this.GetProperties().SetValue(target, value);
        if (!GetScope().GetDirectionState().IsDirectionSeen())
        {
            NodeKind4 kind = GetScope().GetElement().GetKind();
            if (kind != NodeKind4.Comment && kind != NodeKind4.Footnote)
                this.GetProperties().SetValue(target == key ? bidiKey : key, value);
        }
    }

    /// <summary>
    /// Keys without a counterpart map to themselves, in which case SetSlotValue simply writes the
    /// same key twice.
    /// </summary>
    private static int GetBidiKey(int key)
    {
        switch (key)
        {
            case 60:
                return 250;
            case 70:
                return 260;
            case 190:
                return 350;
            default:
                return key;
        }
    }

    private static bool IsBidiLanguage(int language)
    {
        return PropertyHelper.IsBidiLanguage(language);
    }

    /// <summary>
    /// The tab is built from the current document and properties, aligned and anchored from the
    /// token name, given the pending leader and appended to the text handler; the leader is then
    /// reset so it applies to one tab only.
    /// </summary>
    private void InsertAbsolutePositionTab(string d)
    {
        AbsolutePositionTab tab = new AbsolutePositionTab(GetContext().GetDocument(), this.GetProperties());
        tab.SetAlignment(PropertyHelper.ParseAlignment(d));
        tab.SetRelativeTo(PropertyHelper.ParseRelativeTo(d));
        tab.SetLeader(tabLeader);
        GetContext().GetTextHandler().AppendNode(tab);
        tabLeader = TabLeaderKind.None;
    }

    /// <summary>
    /// Only inside math elements are leftover tokens accepted: in a math run the trimmed, parsed
    /// token text becomes the math character on the outer scope's font properties, in a math
    /// control it is accepted without effect, elsewhere false is returned.
    /// </summary>
    private bool TryApplyMathKeyword(ByteBuffer3 d)
    {
        bool result = true;
        NodeKind4 kind = GetContext().GetDestinationHandler().GetCurrentScope().GetElement().GetKind();
        switch (kind)
        {
            case NodeKind4.MathRun:
                MathCharacterSpec spec = new MathCharacterSpec();
                spec.SetCharacter(NumberFormatter3.Parse(d.GetText().Trim()));
                GetContext().GetDestinationHandler().GetOuterScope().GetFontProperties().SetMathCharacter(spec);
                break;
            case NodeKind4.MathControl:
                break;
            default:
                result = false;
                break;
        }
        return result;
    }

    /// <summary>
    /// Starts a font change on the slot state, sets a bidi language from the font's charset only
    /// when key 340 is still absent, then stores the font under the key of the active slot.
    /// </summary>
    private void ApplyFont(int n, bool flag)
    {
        GetScope().GetFontSlotState().BeginFontChange();
        string fontName = GetContext().GetFontName(n);
        FontInfo4 font = GetContext().GetFontInfo(n);

        if (!this.GetProperties().ContainsKey(340))
        {
            this.ApplyBidiLanguage(n);
        }

        // For non-alternate fonts the HighAnsi and ComplexScript slots also set the script kind,
        // and FarEast does so only for far-east fonts; the default slot fills 230 plus 235 or 240
        // by font availability, then may fill 270.
        switch (GetScope().GetFontSlotState().GetSlot())
        {
            case FontSlot3.Ascii:
                {
                    this.GetProperties().SetValue(230, font);
                    break;
                }
            case FontSlot3.HighAnsi:
                {
                    this.GetProperties().SetValue(240, font);
                    if (!flag)
                        this.GetProperties().SetValue(400, ScriptKind.Other);
                    break;
                }
            case FontSlot3.ComplexScript:
                {
                    this.GetProperties().SetValue(270, font);
                    if (!flag)
                        this.GetProperties().SetValue(400, ScriptKind.ComplexScript);

                    this.TryApplyDefaultFont(font, FontSlot3.ComplexScript);
                    break;
                }
            case FontSlot3.FarEast:
                {
                    this.GetProperties().SetValue(235, font);
                    if (!flag && this.IsFarEastFont(font))
                        this.GetProperties().SetValue(400, ScriptKind.FarEast);
                    break;
                }
            default:
                {
                    this.GetProperties().SetValue(230, font);
                    if (FontUtilities.IsFontAvailable(GetContext().GetDocument().GetFontProvider(), fontName))
                        this.GetProperties().SetValue(235, font);
                    else
                        this.GetProperties().SetValue(240, font);

                    this.ApplyComplexScriptFont(font);
                    break;
                }
        }
    }

    /// <summary>
    /// Applies only with the Word2000 load option, outside footnotes, comments, notes and headers,
    /// and for a non-empty font; it stores a font rebuilt from the index, under 270 for the Default
    /// slot and under 230 and 240 for any other.
    /// </summary>
    private bool TryApplyDefaultFont(FontInfo4 font, FontSlot3 slot)
    {
        if (GetContext().GetLoadOptions().MswVersion != MsWordVersion.Word2000)
            return false;

        if (GetContext().GetDestinationHandler().GetCurrentScope().GetElement().GetKind() == NodeKind4.Footnote
            || GetContext().GetDestinationHandler().GetCurrentScope().GetElement().GetKind() == NodeKind4.Comment
            || GetContext().IsInNoteOrHeader())
            return false;

        if (font.IsEmpty())
            return false;

        int key = slot == FontSlot3.Default ? 270 : 230;

        this.GetProperties().SetValue(key, FontInfo4.FromIndex(font.GetIndex()));
        if (key == 230)
            this.GetProperties().SetValue(240, FontInfo4.FromIndex(font.GetIndex()));

        return true;
    }

    /// <summary>
    /// Stops when the Word2000 rule already wrote 270, when key 265 or 268 is present, or inside a
    /// comment; only otherwise does the font become the complex-script font under 270.
    /// </summary>
    private void ApplyComplexScriptFont(FontInfo4 font)
    {
        if (this.TryApplyDefaultFont(font, FontSlot3.Default))
            return;

        if (this.GetProperties().HasKey(265) || this.GetProperties().HasKey(268))
            return;

        if (GetContext().GetDestinationHandler().GetCurrentScope().GetElement().GetKind() == NodeKind4.Comment)
            return;

        this.GetProperties().SetValue(270, font);
    }

    /// <summary>
    /// For bidi charsets 177 gives 1037 and any other gives 1025, but the mapper's default bidi
    /// language replaces it when that default is set and ByteMask.SameByte matches it against the
    /// chosen value.
    /// </summary>
    private void ApplyBidiLanguage(int fontId)
    {
        int charset = GetContext().GetFontResolver().GetCharset(fontId);
        if (CharsetHelper.IsBidiCharset(charset))
        {
            int language = charset == 177 ? 1037 : 1025;
            if (GetContext().GetCharsetMapper().GetDefaultBidiLanguage() != -1
                && ByteMask.SameByte(GetContext().GetCharsetMapper().GetDefaultBidiLanguage(), language))
                language = GetContext().GetCharsetMapper().GetDefaultBidiLanguage();
            this.GetProperties().SetBidiLanguage(language);
        }
    }

    private bool IsFarEastFont(FontInfo4 font)
    {
        // An empty font skips the recorded-info check and goes straight to the provider test.
        if (!font.IsEmpty())
        {
            ZenbeMex.Fonts.FontInfo info = GetContext().GetDocument().FontInfos[font.GetIndex()];
            // A recorded charset of 128 counts as far-east without consulting the font provider.
            if (info != null && info.Charset == 128)
                return true;
        }
        return FontInfo4.IsFarEast(GetContext().GetDocument().GetFontProvider(), font);
    }

    /// <summary>
    /// Underline is tried first, given the current value of key 140 and the token's boolean;
    /// int.MinValue means no match, after which texture names are tried, and false means neither
    /// applied.
    /// </summary>
    protected override bool TryApplyEnumProperty(ByteBuffer3 d)
    {
        int n = FormattingNameMap.ParseUnderline(d.GetName(), this.GetProperties()[140], d.GetBool());
        if (n != int.MinValue)
        {
            this.GetProperties().SetValue(140, (Underline)n);
            return true;
        }

        n = FormattingNameMap.ParseTexture(d.GetName());
        if (n != int.MinValue)
        {
            TextureHelper.SetTexture(GetShading(), (TextureIndex)n);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Clears the properties, restores the mapper's default font id, sets the alternate id to -1,
    /// copies the context defaults into the scope's font properties, then resets sizes, slot state
    /// and the pending leader.
    /// </summary>
    internal void ResetCharacterDefaults()
    {
        this.GetProperties().Clear();
        GetScope().SetFontId(GetContext().GetCharsetMapper().GetDefaultFontId());
        GetScope().SetAlternateFontId(-1);

        GetContext().DefaultFontProperties.CopyAllTo(GetScope().GetFontProperties());

        // Both 190 and its counterpart 350 get 24, the same default the size token uses when it
        // has no parameter.
        this.GetProperties().SetValue(190, 24);
        this.GetProperties().SetValue(350, 24);
        GetScope().GetFontSlotState().Reset();
        tabLeader = TabLeaderKind.None;
    }

    private void ApplyThemeColor(ThemeColorInfo d)
    {
        if (d != null)
        {
            // Tint is written only when it differs from 255 and shade only when it differs from 0,
            // both formatted with the same string.
            this.GetProperties().SetValue(500, ThemeColorConverter.FormatThemeColorKey(d.Theme));
            if (d.Tint != 255)
                this.GetProperties().SetValue(520, string.Format(StringTable2.Lookup(-2076719015), d.Tint));
            if (d.Shade != 0)
                this.GetProperties().SetValue(510, string.Format(StringTable2.Lookup(-2076719015), d.Shade));
        }
        else
        {
            // A null theme color removes all three keys so values from an earlier theme color do
            // not linger.
            this.GetProperties().Remove(500);
            this.GetProperties().Remove(520);
            this.GetProperties().Remove(510);
        }
    }

    /// <summary>
    /// Every property write in this class goes through here, so the injected host decides where
    /// they land.
    /// </summary>
    private FontProperties GetProperties()
    {
        return GetHost().FontProps;
    }

    private IListFormatHost GetHost()
    {
        // Re-evaluated on each call, so without an injected host writes follow whichever scope is
        // current at that moment.
        return host == null ? GetContext().GetDestinationHandler().GetCurrentScope() : host;
    }

    private Shading GetShading()
    {
        // Shading is stored under key 370 of the same properties and is created on first use by
        // the texture and color tokens.
        return TextureHelper.GetOrCreateShading(this.GetProperties(), 370);
    }

    private ScopeFrame GetScope()
    {
        // Unlike GetHost this always returns the current scope, even with an injected host, so
        // font ids, slot and direction state stay with the scope.
        return GetContext().GetDestinationHandler().GetCurrentScope();
    }
}
