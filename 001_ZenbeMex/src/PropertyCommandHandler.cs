/*
 * Translates character-formatting control words from the reader into writes on an integer-keyed
 * property bag, layout-node item calls, font settings on the reader state, and tracked-revision
 * entries. HandleCommand first offers each word to TryHandleSpecialCommand. It then stops with
 * false when agwz() is true, otherwise compares the word against a chain of StringTable entries.
 * Any word it does not match goes to TryHandleTableCommand, which decides by the current scope's
 * mode. Property writes go to the injected level target when one is given, while layout-node calls
 * always go to the control word table's emta(). Revision entries and _sectionKind live in fields,
 * so a value set by one word is read by later words.
 */
using ZenbeMex;
using ZenbeMex.Settings;
using ZenbeMex.XAttr;

internal sealed class PropertyCommandHandler : TableCommandBase
{
    /// <summary>
    /// Optional target whose property bag receives writes. When it is null, GetTarget falls back to
    /// the control word table's emta() on every call, and layout-node calls use emta() either way.
    /// </summary>
    [xzi]
    private readonly IListLevelTarget _levelTarget;
    /// <summary>
    /// Entry created with FieldMarkerType 1 and stored under key 12. Two dedicated words later add
    /// a style-stack value or an unpacked date to it through erfb.
    /// </summary>
    private CloneableEntry _revisionEntry;
    /// <summary>
    /// Most recently created entry of either marker type. It is null until one of the creating
    /// words runs, and every word that fills or consumes it does nothing while it is null.
    /// </summary>
    private CloneableEntry _currentEntry;
    /// <summary>
    /// Set by five alternative words through StringToSectionKind and read by the next
    /// InsertAbsolutePositionTab. That method and ResetParagraphState put it back to 3.
    /// </summary>
    private SectionKind2 _sectionKind;

    /// <summary>
    /// Without a level target, property writes follow whatever emta() returns at the time of each
    /// call.
    /// </summary>
    internal PropertyCommandHandler(RtfReaderState state) : base(state)
    {
    }

    internal PropertyCommandHandler(RtfReaderState state, IListLevelTarget levelTarget) : base(state)
    {
        _levelTarget = levelTarget;
    }

    /// <summary>
    /// Returns true when the word was consumed. The two special words are handled even while agwz()
    /// is true, but every other word returns false in that case. The name is read once and tested
    /// branch by branch, so the first matching table entry wins.
    /// </summary>
    protected override bool HandleCommand(ValueBuffer field)
    {
        if (TryHandleSpecialCommand(field))
            return true;

        if (agwz())
            return false;

        string name = field.GetAsString();
        if (name == StringTable.cgza(1247292846))
            GetProperties().eekw(310, (object)(TextEffect)field.ParseInt());
        else if (name == StringTable.cgza(1247292830))
            GetProperties().eekw(120, (object)field.GetBoolValue());
        else if (name == StringTable.cgza(1247292810))
            GetProperties().eekw(290, (object)field.ParseInt());
        else if (name == StringTable.cgza(1247292792))
            GetProperties().eekw(170, (object)field.GetBoolValue());
        else if (name == StringTable.cgza(1247292788))
            GetProperties().eekw(180, (object)field.GetBoolValue());
        else if (name == StringTable.cgza(1247292768))
            GetProperties().eekw(440, (object)BoolValue.bdni);
        else if (name == StringTable.cgza(1247292753))
            GetProperties().eekw(90, (object)field.GetBoolValue());
        else if (name == StringTable.cgza(1247292749))
            GetProperties().eekw(110, (object)field.GetBoolValue());
        else if (name == StringTable.cgza(1247292728))
            GetProperties().eekw(100, (object)field.GetBoolValue());
        else if (name == StringTable.cgza(1247276462))
            GetProperties().eekw(130, (object)field.GetBoolValue());
        else if (name == StringTable.cgza(1247292724))
            GetProperties().eekw(132, (object)BoolValue.bdni);
        else if (name == StringTable.cgza(1247305440))
            GetProperties().eekw(50, (object)agxa().ReadValue((object)field.ParseInt(), 10));
        else if (name == StringTable.cgza(1247292699))
        {
            // The same index is used both for the character stack value written under 160 and for
            // its ercw() info. When that info is null, ApplyColorInfo clears 500, 520 and 510
            // instead of leaving earlier values.
            int colorIndex = field.ParseInt();
            GetProperties().eekw(160, (object)agxa().GetCharacterStack()[colorIndex]);
            elw colorInfo = agxa().GetCharacterStack().ercw(colorIndex);
            ApplyColorInfo(colorInfo);
        }
        else if (name == StringTable.cgza(1247292689))
            GetProperties().eekw(40, (object)field.ParseInt());
        else if (name == StringTable.cgza(1247292674))
            GetProperties().eekw(30, (object)field.ParseInt());
        else if (name == StringTable.cgza(1247292658))
            GetProperties().eekw(20, (object)agxa().GetCharacterStack()[field.ParseInt()]);
        else if (name == StringTable.cgza(1247292641))
            GetProperties().eekw(450, (object)agxa().GetCharacterStack()[field.ParseInt()]);
        else if (name == StringTable.cgza(1247292638))
            GetProperties().eekw(80, (object)field.GetBoolValue());
        else if (name == StringTable.cgza(1247292616))
            GetProperties().eekw(300, (object)field.GetBoolValue());
        else if (name == StringTable.cgza(1247292601))
            GetProperties().eekw(220, (object)field.ParseInt());
        else if (name == StringTable.cgza(1247292586))
            GetProperties().eekw(45, (object)(BorderSide2)field.ParseInt());
        else if (name == StringTable.cgza(1247292583))
            agxa().ReplaceBorder((BorderStyleTarget)GetProperties(), 360);
        else if (name == StringTable.cgza(1247292561))
            GetProperties().eekw(210, (object)QyrKind.Subscript);
        else if (name == StringTable.cgza(1247292558))
            GetProperties().eekw(210, (object)QyrKind.Superscript);
        else if (name == StringTable.cgza(1247292537))
            GetProperties().eekw(210, (object)QyrKind.Baseline);
        else if (name == StringTable.cgza(1247292527))
        {
            // This branch and the next differ only in calling elnz or eloa on the items and in the
            // BoolValue written under 265. Both then call bjom(true) on the container.
            GetLayoutNode().GetItems().elnz();
            GetProperties().eekw(265, (object)BoolValue.bdnh);
            GetLayoutNode().GetContainer().bjom(true);
        }
        else if (name == StringTable.cgza(1247292506))
        {
            GetLayoutNode().GetItems().eloa();
            GetProperties().eekw(265, (object)BoolValue.bdni);
            GetLayoutNode().GetContainer().bjom(true);
        }
        else if (name == StringTable.cgza(1247292501))
        {
            // HasNonZeroTail gives one flag. It is passed to elnx and also written under 268,
            // wrapped by BoolValue.bdnl.
            bool flag = field.HasNonZeroTail();
            GetLayoutNode().GetItems().elnx(flag);
            GetProperties().eekw(268, (object)BoolValue.bdnl(flag));
        }
        else if (name == StringTable.cgza(1247292482))
            GetLayoutNode().GetItems().elob();
        else if (name == StringTable.cgza(1247292478))
            GetLayoutNode().GetItems().eloc();
        else if (name == StringTable.cgza(1247292458))
            GetLayoutNode().GetItems().elod();
        else if (name == StringTable.cgza(1247292454) || name == StringTable.cgza(1247292433))
        {
            // The value 1024 only writes the bdni marker under 440. Any other value goes through
            // SetPropertyByBoundary, and the layout depth is set only when that method chose key
            // 340. For example, 1024 writes only 440, and a block-boundary value writes 340 and
            // sets the depth.
            int depth = field.ParseInt();
            if (depth == 1024)
                GetProperties().eekw(440, (object)BoolValue.bdni);
            else if (SetPropertyByBoundary(380, 340, depth) == 340)
                GetLayoutNode().SetDepth(depth);
        }
        else if (name == StringTable.cgza(1247292429))
        {
            // The 1024 case matches the branch above. Any other value is always written under 390
            // and also under 340 when IsParagraphBoundary accepts it; unlike
            // SetPropertyByBoundary, eloe() is not consulted here.
            int value = field.ParseInt();
            if (value == 1024)
                GetProperties().eekw(440, (object)BoolValue.bdni);
            else
            {
                if (DocumentFormatConverter.IsParagraphBoundary(value))
                    GetProperties().eekw(340, (object)value);
                GetProperties().eekw(390, (object)value);
            }
        }
        else if (name == StringTable.cgza(1247290367))
            SetPropertyByBoundary(380, 340, field.ParseInt());
        else if (name == StringTable.cgza(1247290345))
            GetProperties().eekw(390, (object)field.ParseInt());
        else if (name == StringTable.cgza(1247290329) || name == StringTable.cgza(1247290327))
        {
            // Without trailing bytes the size defaults to 24. A value for which the one-argument
            // eqtx is true is replaced by eqtx(value, 24). SetPairedProperty then writes it under
            // 190 and/or 350.
            int fontSize = field.GetTrailingBytes() > 0 ? field.ParseInt() : 24;
            if (CharEscaper.eqtx(fontSize))
                fontSize = CharEscaper.eqtx(fontSize, 24);
            SetPairedProperty(190, (object)fontSize);
        }
        else if (name == StringTable.cgza(1247189111) || name == StringTable.cgza(1247290316))
            SetPairedProperty(60, (object)field.GetBoolValue());
        else if (name == StringTable.cgza(1247236475) || name == StringTable.cgza(1247290298))
            SetPairedProperty(70, (object)field.GetBoolValue());
        else if (name == StringTable.cgza(1247236287))
            GetProperties().eekw(200, (object)field.ParseInt());
        else if (name == StringTable.cgza(1247290288))
            GetProperties().eekw(200, (object)(-field.ParseInt()));
        else if (name == StringTable.cgza(1247290286))
            GetProperties().eekw(150, (object)DocumentFormatConverter.EncodeQuarterPoints((double)field.ParseInt()));
        else if (name == StringTable.cgza(1247290265))
            GetProperties().eekw(150, (object)field.ParseInt());
        else if (name == StringTable.cgza(1247290250))
            ShadingHelper.bqcg(GetShading(), field);
        else if (name == StringTable.cgza(1247290235))
            ShadingHelper.bqcg(agxa(), GetShading(), field);
        else if (name == StringTable.cgza(1247290228))
            ShadingHelper.bqch(agxa(), GetShading(), field);
        else if (name == StringTable.cgza(1247290213))
        {
            // Creates a FieldMarkerType 0 entry under key 14 and makes it the current entry,
            // leaving _revisionEntry untouched.
            _currentEntry = new CloneableEntry((FieldMarkerType)0);
            GetProperties().eekw(14, (object)_currentEntry);
        }
        else if (name == StringTable.cgza(1247290198) || name == StringTable.cgza(1247290176))
        {
            // Both words index the style stack with the parsed value and pass the result to erfb
            // on the current entry.
            if (_currentEntry != null)
                _currentEntry.erfb(agxa().GetStyleStack()[field.ParseInt()]);
        }
        else if (name == StringTable.cgza(1247290161) || name == StringTable.cgza(1247290147))
        {
            // Both words store the unpacked date through erfb on the current entry; they are
            // ignored when no entry exists yet.
            if (_currentEntry != null)
                _currentEntry.erfb(DocumentFormatConverter.UnpackDateTime(field.ParseInt()));
        }
        else if (name == StringTable.cgza(1247290140))
        {
            if (_currentEntry != null)
            {
                // bedi(12) runs first, then a BindingState 0 revision built from the current
                // entry's erfb() and erfc() is written under 13.
                GetProperties().bedi(12);
                TrackedRevision revision = new TrackedRevision((BindingState)0, _currentEntry.erfb(), _currentEntry.erfc());
                GetProperties().eekw(13, (object)revision);
            }
        }
        else if (name == StringTable.cgza(1247290121))
        {
            if (_currentEntry != null)
            {
                // Mirrors the branch above with key 14, BindingState 1 and target key 15.
                GetProperties().bedi(14);
                TrackedRevision revision = new TrackedRevision((BindingState)1, _currentEntry.erfb(), _currentEntry.erfc());
                GetProperties().eekw(15, (object)revision);
            }
        }
        else if (name == StringTable.cgza(1247290118))
        {
            // The new entry becomes both the revision entry and the current entry, so the
            // current-entry words also reach it.
            _revisionEntry = new CloneableEntry((FieldMarkerType)1);
            _currentEntry = _revisionEntry;
            GetProperties().eekw(12, (object)_revisionEntry);
        }
        else if (name == StringTable.cgza(1247290103))
        {
            // Only _revisionEntry is updated here. It therefore still receives values after a
            // FieldMarkerType 0 entry has replaced _currentEntry.
            if (_revisionEntry != null)
                _revisionEntry.erfb(agxa().GetStyleStack()[field.ParseInt()]);
        }
        else if (name == StringTable.cgza(1247290085))
        {
            if (_revisionEntry != null)
                _revisionEntry.erfb(DocumentFormatConverter.UnpackDateTime(field.ParseInt()));
        }
        else if (name == StringTable.cgza(1247290059) || name == StringTable.cgza(1247290052) ||
                 name == StringTable.cgza(1247290038) || name == StringTable.cgza(1247290021) ||
                 name == StringTable.cgza(1247290005))
            GetProperties().eekw(770, (object)UnderlineConverter.ParseEmphasis(field.GetAsString()));
        else if (name == StringTable.cgza(1247289978))
        {
            // A value of -1 copies bkdy from the reader's current font settings and is ignored
            // when there are none. Any other value sets bkdy to value != 0, so 0 gives false and 5
            // gives true. EnsureBorderSettings supplies the settings object, which is stored back
            // with SetCurrentFont.
            int value = field.ParseInt();
            bool inherit = value == -1;
            BorderSettings current = agxa().GetCurrentFont();
            if (!(inherit && current == null))
            {
                BorderSettings settings = EnsureBorderSettings(inherit ? current : null);
                settings.bkdv(true);
                settings.bkdy(inherit ? current.bkdy() : value != 0);
                agxa().SetCurrentFont(settings);
            }
        }
        else if (name == StringTable.cgza(1247289962))
        {
            // Same pattern for the pending settings. bkdw(true) is set, and bkdv receives either
            // the pending bkdx() or the raw value cast to ChoiceKind.
            int value = field.ParseInt();
            bool inherit = value == -1;
            BorderSettings pending = agxa().GetPendingFont();
            if (!(inherit && pending == null))
            {
                BorderSettings settings = EnsureBorderSettings(inherit ? pending : null);
                settings.bkdw(true);
                settings.bkdv((ChoiceKind)(inherit ? (int)pending.bkdx() : value));
                agxa().SetPendingFont(settings);
            }
        }
        else if (name == StringTable.cgza(1247289946) || name == StringTable.cgza(1247289930) ||
                 name == StringTable.cgza(1247289912) || name == StringTable.cgza(1247289901) ||
                 name == StringTable.cgza(1247289884))
            _sectionKind = DocumentFormatConverter.StringToSectionKind(field.GetAsString());
        else if (name == StringTable.cgza(1247289859) || name == StringTable.cgza(1247289842) ||
                 name == StringTable.cgza(1247289825) || name == StringTable.cgza(1247289808) ||
                 name == StringTable.cgza(1247289799) || name == StringTable.cgza(1247289782))
            InsertAbsolutePositionTab(field.GetAsString());
        else if (name == StringTable.cgza(1247289765))
            GetProperties().dhcj(true);
        else if (name == StringTable.cgza(1247289745))
            GetProperties().dhbq((ExtentUnit)field.ParseInt());
        else if (name == StringTable.cgza(1247289741))
            GetProperties().dhbq((FontSlant)field.ParseInt());
        else if (name == StringTable.cgza(1247289721))
            agxa().SetCurrentStyleName(agxa().GetStyleStack()[field.ParseInt()]);
        else if (name == StringTable.cgza(1247289707))
            agxa().SetLastDate(DocumentFormatConverter.UnpackDateTime(field.ParseInt()));
        else if (name == StringTable.cgza(1247291626))
            GetProperties().eekw(10, (object)BoolValue.bdni);
        else if (name == StringTable.cgza(1247289701))
        {
            // A value of -1 reuses the pending index. Either -1 or 0 is ignored while the pending
            // index is negative. An explicit value uses key count+1, then increments the parsed
            // count and becomes the new pending index. For example, count 4 and value 7 give
            // FitTextInfo(7, 5), count 5 and pending 7, while a later -1 gives FitTextInfo(7, 5)
            // again.
            int value = field.ParseInt();
            bool usePending = value == -1;
            if (!((usePending || value == 0) && agxa().GetPendingIndex() < 0))
            {
                int index = usePending ? agxa().GetPendingIndex() : value;
                int key = agxa().GetParsedCharCount() + (!usePending ? 1 : 0);
                GetProperties().eekw(880, (object)new FitTextInfo(index, key));
                if (!usePending)
                {
                    RtfReaderState state = agxa();
                    int count = state.GetParsedCharCount();
                    state.SetParsedCharCount(count + 1);
                    agxa().SetPendingIndex(value);
                }
            }
        }
        else if (name == StringTable.cgza(1247289686))
            GetProperties().eekw(400, (object)DocumentFormatConverter.IntToFontHint(field.ParseInt()));
        else if (name == StringTable.cgza(1247289665))
            GetProperties().dhbv(field.GetBoolValue());
        else
            return TryHandleTableCommand(field);

        // Every matched branch reaches this line, including those that did nothing because a
        // needed entry was null.
        return true;
    }

    /// <summary>
    /// When Frame3() already holds settings they are returned and source is ignored. Otherwise new
    /// settings are attached with dhbq before being filled. Their bkdv comes from source.bkdz(), or
    /// without a source from the context depth after incrementing it, so depth 2 becomes 3 and 3 is
    /// used.
    /// </summary>
    private BorderSettings EnsureBorderSettings(BorderSettings source)
    {
        if (GetProperties().Frame3() != null)
            return GetProperties().Frame3();

        BorderSettings settings = new BorderSettings();
        GetProperties().dhbq(settings);
        if (source != null)
            settings.bkdv(source.bkdz());
        else
        {
            RtfReaderState state = agxa();
            int depth = state.GetContextDepth();
            state.SetContextDepth(depth + 1);
            settings.bkdv(agxa().GetContextDepth());
        }
        return settings;
    }

    /// <summary>
    /// Handles the reset word and the two font words. The font words parse the same integer and
    /// differ only in which layout position they set and in the isAlternate flag passed to
    /// ApplyFont. In a right-to-left context the positions stay unchanged but the font is still
    /// applied.
    /// </summary>
    private bool TryHandleSpecialCommand(ValueBuffer field)
    {
        bool handled = true;
        string text = field.GetAsString();
        if (text == StringTable.cgza(1247289660))
        {
            ResetParagraphState();
        }
        else if (text == StringTable.cgza(1247189112) || text == StringTable.cgza(1247289647))
        {
            bool isAlternate = field.GetAsString() == StringTable.cgza(1247289647);
            int fontIndex = field.ParseInt();
            if (!agxa().IsRightToLeftContext())
            {
                if (isAlternate)
                    GetLayoutNode().SetEndPosition(fontIndex);
                else
                    GetLayoutNode().SetStartPosition(fontIndex);
            }
            ApplyFont(fontIndex, isAlternate);
        }
        else
        {
            handled = false;
        }

        return handled;
    }

    /// <summary>
    /// Writes under alternateKey when the value is a block boundary or the items' eloe() is true,
    /// and under defaultKey otherwise. The chosen key is returned so the caller can act on it.
    /// </summary>
    private int SetPropertyByBoundary(int defaultKey, int alternateKey, int value)
    {
        int key = IsBlockBoundaryValue(value) || GetLayoutNode().GetItems().eloe() ? alternateKey : defaultKey;
        GetProperties().eekw(key, (object)value);
        return key;
    }

    /// <summary>
    /// Writes under the GetComplexScriptKey partner when eloe() is true, else under the given key.
    /// Unless the container's bjol() is true or the scope mode is 65 or 70, the value is copied to
    /// the other key of the pair as well. For example, key 60 with eloe false writes 60 and, when
    /// allowed, 250.
    /// </summary>
    private void SetPairedProperty(int key, object value)
    {
        int complexKey = GetComplexScriptKey(key);
        int primaryKey = GetLayoutNode().GetItems().eloe() ? complexKey : key;
        GetProperties().eekw(primaryKey, value);
        if (!GetLayoutNode().GetContainer().bjol())
        {
            CompatMode mode = GetLayoutNode().GetScope().ebmc();
            if (mode != (CompatMode)65 && mode != (CompatMode)70)
                GetProperties().eekw(primaryKey == key ? complexKey : key, value);
        }
    }

    /// <summary>
    /// Maps 60 to 250, 70 to 260 and 190 to 350, and returns any other key unchanged; in that case
    /// SetPairedProperty writes the same key twice.
    /// </summary>
    private static int GetComplexScriptKey(int key)
    {
        switch (key)
        {
            case 60:
                return 250;
            case 70:
                return 260;
            default:
                if (key == 190)
                    return 350;
                return key;
        }
    }

    private static bool IsBlockBoundaryValue(int value)
    {
        return DocumentFormatConverter.IsBlockBoundary(value);
    }

    /// <summary>
    /// Builds a tab node over the document and the current bag and applies the key code, code scope
    /// and pending _sectionKind parsed from or held for this word. It then passes the node to the
    /// table handler's butu and resets _sectionKind to 3, so a kind applies to one tab only.
    /// </summary>
    private void InsertAbsolutePositionTab(string value)
    {
        AbsolutePositionTab absolutePositionTab = new AbsolutePositionTab(agxa().GetDocument(), GetProperties());
        absolutePositionTab.fcke(DocumentFormatConverter.ParseKeyCode(value));
        absolutePositionTab.fcke(DocumentFormatConverter.ParseCodeScope(value));
        absolutePositionTab.fcke(_sectionKind);
        agxa().GetTableHandler().butu((Node)absolutePositionTab);
        _sectionKind = (SectionKind2)3;
    }

    /// <summary>
    /// The scope's mode decides the fallback. In mode 204 the trimmed text is parsed with
    /// ParseIntOrMin into a new format node handed to emtb().ayiw(). Mode 205 consumes the word
    /// with no effect, and any other mode reports it as unhandled.
    /// </summary>
    private bool TryHandleTableCommand(ValueBuffer field)
    {
        bool handled = true;
        CompatMode mode = agxa().GetControlWordTable().emta().GetScope().ebmc();
        switch (mode)
        {
            case (CompatMode)204:
            {
                IFormatNode formatNode = new IFormatNode();
                formatNode.bkzz(FormatHelper.ParseIntOrMin(field.GetText().Trim()));
                agxa().GetControlWordTable().emtb().ayiw().dhbq(formatNode);
                break;
            }
            case (CompatMode)205:
                break;
            default:
                handled = false;
                break;
        }

        return handled;
    }

    /// <summary>
    /// elny() runs first, and language is derived from the font only while bedl(340) is false. The
    /// value of elog() then chooses the keys. The default path writes 230 and, depending on eqtx
    /// with the document resolver and font name, 235 or 240, then lets ApplyDefaultFont consider
    /// 270. Key 400 is written only for the non-alternate word, and in case 3 only when
    /// IsDocumentFontMatch also holds.
    /// </summary>
    private void ApplyFont(int fontIndex, bool isAlternate)
    {
        GetLayoutNode().GetItems().elny();
        string fontName = agxa().GetFontName(fontIndex);
        ThemeFontReference font = agxa().GetFontInfo(fontIndex);
        if (!GetProperties().bedl(340))
            ApplyLanguageForFont(fontIndex);
        switch (GetLayoutNode().GetItems().elog())
        {
            case (fx)1:
                GetProperties().eekw(230, (object)font);
                break;
            case (fx)2:
                GetProperties().eekw(240, (object)font);
                if (!isAlternate)
                    GetProperties().eekw(400, (object)ScriptClass.Other);
                break;
            case (fx)4:
                GetProperties().eekw(270, (object)font);
                if (!isAlternate)
                    GetProperties().eekw(400, (object)ScriptClass.ComplexScript);
                TryApplyThemeFont(font, (fx)4);
                break;
            case (fx)3:
                GetProperties().eekw(235, (object)font);
                if (!isAlternate && DocumentFormatConverter.IsDocumentFontMatch(font, agxa().GetDocument()))
                    GetProperties().eekw(400, (object)ScriptClass.FarEast);
                break;
            default:
                GetProperties().eekw(230, (object)font);
                if (CharEscaper.eqtx((IFontResolver)agxa().GetDocument().fcrx(), fontName))
                    GetProperties().eekw(235, (object)font);
                else
                    GetProperties().eekw(240, (object)font);
                ApplyDefaultFont(font);
                break;
        }
    }

    /// <summary>
    /// Acts only for the Word2000 load option, outside modes 65 and 70, outside a right-to-left
    /// context, and for fonts that are not already theme references. A scope of 0, as passed by
    /// ApplyDefaultFont, writes a reference by name under 270; the case-4 call writes under 230 and
    /// 240. Returns true only when something was written.
    /// </summary>
    private bool TryApplyThemeFont(ThemeFontReference font, fx scope)
    {
        if (agxa().GetLoadOptions().MswVersion != MsWordVersion.Word2000)
            return false;
        if (agxa().GetControlWordTable().emta().GetScope().ebmc() == (CompatMode)70 ||
            agxa().GetControlWordTable().emta().GetScope().ebmc() == (CompatMode)65 ||
            agxa().IsRightToLeftContext())
            return false;
        if (font.IsThemeReference())
            return false;
        int key = scope == 0 ? 270 : 230;
        GetProperties().eekw(key, (object)ThemeFontReference.FromName(font.GetName()));
        if (key == 230)
            GetProperties().eekw(240, (object)ThemeFontReference.FromName(font.GetName()));
        return true;
    }

    /// <summary>
    /// The theme path takes priority. Otherwise 270 is left alone when bedm is true for 265 or 268
    /// or when the mode is 65, and the plain font is written there in all other cases.
    /// </summary>
    private void ApplyDefaultFont(ThemeFontReference font)
    {
        if (TryApplyThemeFont(font, (fx)0))
            return;
        if (GetProperties().bedm(265) || GetProperties().bedm(268))
            return;
        if (agxa().GetControlWordTable().emta().GetScope().ebmc() == (CompatMode)65)
            return;
        GetProperties().eekw(270, (object)font);
    }

    /// <summary>
    /// The font mapper gives the code page, and nothing is written unless cknk accepts it. The
    /// language defaults to 1037 for code page 177 and 1025 for other accepted pages. The reader's
    /// aoqh() replaces it when that is not -1 and ccib accepts it together with the default.
    /// </summary>
    private void ApplyLanguageForFont(int fontIndex)
    {
        int codePage = agxa().GetFontMapper().ectq(fontIndex);
        if (CodePageChecks.cknk(codePage))
        {
            int languageId = codePage == 177 ? 1037 : 1025;
            if (agxa().GetLanguageInfo().aoqh() != -1 && BitFlags.ccib(agxa().GetLanguageInfo().aoqh(), languageId))
                languageId = agxa().GetLanguageInfo().aoqh();
            GetProperties().dhbz(languageId);
        }
    }

    /// <summary>
    /// Underline is tried first, using the current value under 140 and the tail flag, then texture.
    /// int.MinValue means no match for either, and the method returns false only when both miss.
    /// </summary>
    protected override bool TryApplyUnderlineOrTexture(ValueBuffer field)
    {
        int value = UnderlineConverter.ParseUnderline(field.GetAsString(), GetProperties()[140], field.HasNonZeroTail());
        if (value != int.MinValue)
        {
            GetProperties().eekw(140, (object)(Underline)value);
            return true;
        }

        value = UnderlineConverter.ParseTexture(field.GetAsString());
        if (value != int.MinValue)
        {
            ShadingHelper.bqcg(GetShading(), (TextureIndex)value);
            return true;
        }

        return false;
    }

    /// <summary>
    /// bedj clears the bag first. Start position is then set from the language info, end to -1, and
    /// the layout node's ayiw() target is passed to DocumentDefaults.eekw. After that, 24 is
    /// written under both 190 and 350, followed by elnx() and resetting _sectionKind to 3.
    /// </summary>
    internal void ResetParagraphState()
    {
        GetProperties().bedj();
        GetLayoutNode().SetStartPosition(agxa().GetLanguageInfo().aoqe());
        GetLayoutNode().SetEndPosition(-1);
        agxa().DocumentDefaults.eekw((BorderStyleTarget)GetLayoutNode().ayiw());
        GetProperties().eekw(190, (object)24);
        GetProperties().eekw(350, (object)24);
        GetLayoutNode().GetItems().elnx();
        _sectionKind = (SectionKind2)3;
    }

    /// <summary>
    /// Key 500 always gets the alternate scheme name of azkc. Keys 520 and 510 get formatted
    /// strings only when azkd is not 255 and azke is not 0, so otherwise they keep earlier values.
    /// Null info calls bedi on all three keys.
    /// </summary>
    private void ApplyColorInfo(elw colorInfo)
    {
        if (colorInfo != null)
        {
            GetProperties().eekw(500, (object)ThemeColorNames.ToAlternateSchemeName(colorInfo.azkc));
            if (colorInfo.azkd != 255)
                GetProperties().eekw(520, (object)string.Format(StringTable.cgza(1247209725), (object)colorInfo.azkd));
            if (colorInfo.azke != 0)
                GetProperties().eekw(510, (object)string.Format(StringTable.cgza(1247209725), (object)colorInfo.azke));
        }
        else
        {
            GetProperties().bedi(500);
            GetProperties().bedi(520);
            GetProperties().bedi(510);
        }
    }

    /// <summary>
    /// Uses GetTarget(), so it follows _levelTarget when one was injected.
    /// </summary>
    private PropertyBag4 GetProperties()
    {
        return GetTarget().fkfg;
    }

    /// <summary>
    /// Resolved on every call rather than cached, so without a level target the bag tracks
    /// whichever emta() is current.
    /// </summary>
    private IListLevelTarget GetTarget()
    {
        if (_levelTarget == null)
        {
            IListLevelTarget target = agxa().GetControlWordTable().emta();
            return target;
        }

        return _levelTarget;
    }

    /// <summary>
    /// Fetched fresh on each call from the bag's key 370 through ShadingHelper.
    /// </summary>
    private Shading GetShading()
    {
        return ShadingHelper.bqcg((BorderStyleTarget)GetProperties(), 370);
    }

    /// <summary>
    /// Always emta(), independent of _levelTarget, so layout calls and property writes may reach
    /// different objects when a level target is injected.
    /// </summary>
    private LayoutNode8 GetLayoutNode()
    {
        return agxa().GetControlWordTable().emta();
    }
}
