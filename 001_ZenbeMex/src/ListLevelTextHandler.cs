/*
 * Turns formatting control words into attribute writes on a ParagraphFormat3, taken from a fixed
 * target or, when none was given, from the control word table's current target each time it is
 * needed. ProcessKeyword compares the keyword with string-table entries one after another.
 * Anything it does not match falls to ProcessListLevelKeyword, which builds a ListFormat2 from
 * byte streams that open and close with blob keywords. Some keywords leave state for later ones: a
 * pending tab stop gathers its alignment and leader until a position keyword commits it, and the
 * auto line-spacing flag changes how a later keyword is read. ResetParagraph throws away all such
 * pending state.
 */
using System;
using System.Text;
using ZenbeMex;

internal sealed class ListLevelTextHandler : TableCommandBase
{
    /// <summary>
    /// Null when the state-only constructor was used; GetTarget then resolves the target on every
    /// call, so format writes follow whatever target is current at that moment.
    /// </summary>
    private readonly IListLevelTarget mTarget;
    /// <summary>
    /// Created lazily by EnsureListFormat and dropped by ResetParagraph, so list-level keywords
    /// after a reset start a fresh instance.
    /// </summary>
    private ListFormat2 mListFormat;
    /// <summary>
    /// Kind passed to the last BeginBlob; EndBlob acts only when it is 0.
    /// </summary>
    private int mBlobKind;
    /// <summary>
    /// Receives raw level-text bytes during a kind 0 blob; ApplyLevelText skips its first two
    /// bytes.
    /// </summary>
    private ByteSink mTextBytes;
    /// <summary>
    /// Next slot in the level-number array, from 0 to 9; bytes past the ninth are ignored.
    /// </summary>
    private int mLevelNumberIndex;
    /// <summary>
    /// Byte cursor over nine two-byte number styles, from 0 to 18; an even index is a low byte and
    /// an odd index a high byte.
    /// </summary>
    private int mNumberStyleByteIndex;
    /// <summary>
    /// Holds the low byte of a number style until its high byte arrives, and is cleared after each
    /// pair is stored.
    /// </summary>
    private int mPendingNumberStyle;
    /// <summary>
    /// Byte cursor over nine four-byte indents, from 0 to 36; slot is index / 4 and byte position
    /// is index &amp; 3.
    /// </summary>
    private int mIndentByteIndex;
    /// <summary>
    /// Set when the line-spacing keyword carries 0, so the following spacing-rule keyword sets both
    /// the value and the rule instead of only the rule.
    /// </summary>
    private bool mIsAutoLineSpacing;
    /// <summary>
    /// Pending tab stop: alignment and leader keywords change it, and AddTabStop commits it and
    /// replaces it.
    /// </summary>
    private TabStop mTabStop = new TabStop();

    internal ListLevelTextHandler(RtfReaderState state) : base(state)
    {
    }

    internal ListLevelTextHandler(RtfReaderState state, IListLevelTarget target) : base(state)
    {
        // Fixing the target here stops GetTarget from consulting the control word table.
        mTarget = target;
    }

    internal void ResetParagraph()
    {
        // Clearing attributes also drops any stored tab stop collection and list format, since
        // both live on the format.
        GetFormat().ClearAttrs();
        // Runs after ClearAttrs so that the lock flags it sets are not wiped.
        DocumentFormatConverter.InitializeLockFlags(GetFormat());
        // Throws away a half-built tab stop so its alignment or leader cannot leak into the next
        // paragraph.
        mTabStop = new TabStop();
        GetState().GetColorTable().Reset();
        mListFormat = null;
        mIsAutoLineSpacing = false;
    }

    private static bool Is(string keyword, int id)
    {
        // Looks up the string for the id on every call, so each test in ProcessKeyword is a lookup
        // plus a string comparison.
        return keyword == StringTable.GetString(id);
    }

    protected override bool ProcessKeyword(ValueBuffer d)
    {
        // Ignored content returns false without falling through to ProcessListLevelKeyword.
        if (IsIgnored())
            return false;

        string keyword = d.GetAsString();
        if (keyword != null)
        {
            if (Is(keyword, 1247294921))
            {
                ResetParagraph();
                return true;
            }
            if (Is(keyword, 1247294729))
            {
                // A value of 0 resets the color table; no value, or any other value, starts it at
                // the current control-word index.
                if (d.GetTrailingBytes() > 0 && d.ParseInt() == 0)
                    GetState().GetColorTable().Reset();
                else
                    GetState().GetColorTable().Start(GetState().GetControlWordTable().GetCurrentIndex());

                // Closes the current paragraph only when it is outside a table cell; a paragraph
                // inside a cell stays open.
                if (GetState().GetTableHandler().GetCurrentNode().NodeType == NodeType.Paragraph &&
                    !((Paragraph)GetState().GetTableHandler().GetCurrentNode()).IsInCell)
                    GetState().GetTableHandler().CloseParagraph();

                GetState().GetColorTable().SetIsActive(true);
                return true;
            }
            if (Is(keyword, 1247294917))
            {
                int level = d.ParseInt();
                SetListIndex(level);
                // Nested handling runs for levels above 1 even when SetListIndex ignored a value
                // over 31681.
                if (GetState().GetTableHandler().GetCurrentNode().NodeType == NodeType.Paragraph && level > 1)
                    GetState().GetTableHandler().HandleNestedParagraph();
                return true;
            }
            if (Is(keyword, 1247294607))
            {
                // The inverse of the neighbouring flag keywords: no value or 0 gives true, a
                // non-zero value gives false.
                GetFormat().SetAttr(1410, !d.HasNonZeroTail());
                return true;
            }
            if (Is(keyword, 1247292386))
            {
                GetFormat().SetAttr(1130, true);
                return true;
            }
            if (Is(keyword, 1247292232))
            {
                GetFormat().SetAttr(1470, false);
                return true;
            }
            if (Is(keyword, 1247294584))
            {
                GetFormat().SetAttr(1070, false);
                return true;
            }
            if (Is(keyword, 1247292126))
            {
                GetFormat().SetAttr(1470, true);
                return true;
            }
            if (Is(keyword, 1247292366))
            {
                GetFormat().SetAttr(1060, true);
                return true;
            }
            if (Is(keyword, 1247294873))
            {
                GetFormat().SetAttr(1030, true);
                return true;
            }
            if (Is(keyword, 1247105432))
            {
                // The parsed number goes through ReadValue with 0 before it is stored, not
                // directly.
                GetFormat().SetAttr(1000, GetState().ReadValue(d.ParseInt(), 0));
                return true;
            }
            if (Is(keyword, 1247292033))
            {
                // Goes through SetIndent, so an invalid value raises a warning and leaves the
                // attribute unchanged.
                SetIndent(1170, d.ParseInt());
                return true;
            }
            if (Is(keyword, 1247292031))
            {
                GetFormat().SetAttr(1200, d.ParseInt());
                return true;
            }
            if (Is(keyword, 1247292003))
            {
                GetFormat().SetAttr(1220, d.ParseInt());
                return true;
            }
            if (Is(keyword, 1247294869))
            {
                GetFormat().SetAttr(1205, d.ParseInt());
                return true;
            }
            if (Is(keyword, 1247294849))
            {
                GetFormat().SetAttr(1225, d.ParseInt());
                return true;
            }
            if (Is(keyword, 1247294845))
            {
                GetFormat().SetAttr(1165, d.ParseInt());
                return true;
            }
            if (Is(keyword, 1247294825))
            {
                GetFormat().SetAttr(1155, d.ParseInt());
                return true;
            }
            if (Is(keyword, 1247294821))
            {
                GetFormat().SetAttr(1175, d.ParseInt());
                return true;
            }
            if (Is(keyword, 1247292221))
            {
                GetFormat().SetAttr(1270, true);
                return true;
            }
            if (Is(keyword, 1247292344))
            {
                GetFormat().SetAttr(1210, d.HasNonZeroTail());
                return true;
            }
            if (Is(keyword, 1247292330))
            {
                GetFormat().SetAttr(1230, d.HasNonZeroTail());
                return true;
            }
            if (Is(keyword, 1247291953))
            {
                GetFormat().SetAttr(1260, false);
                return true;
            }
            if (Is(keyword, 1247291917))
            {
                GetFormat().SetAttr(1090, false);
                return true;
            }
            if (Is(keyword, 1247294569))
            {
                GetFormat().SetAttr(1080, false);
                return true;
            }
            if (Is(keyword, 1247291845))
            {
                GetFormat().SetAttr(1240, true);
                return true;
            }
            if (Is(keyword, 1247292310))
            {
                GetFormat().SetAttr(1250, true);
                return true;
            }
            if (Is(keyword, 1247291749))
            {
                GetFormat().SetAttr(1100, true);
                return true;
            }
            if (Is(keyword, 1247291829))
            {
                GetFormat().SetAttr(1580, d.ParseInt());
                return true;
            }
            if (Is(keyword, 1247294897))
            {
                // HasNonZeroTail gives false for an explicit 0, so the same keyword can switch the
                // flag on and off.
                GetFormat().SetAttr(1040, d.HasNonZeroTail());
                return true;
            }
            if (Is(keyword, 1247294690))
            {
                GetFormat().SetAttr(1050, d.HasNonZeroTail());
                return true;
            }
            if (Is(keyword, 1247294724))
            {
                // Each single-side keyword swaps in one border key; the keyword after the sixth
                // side replaces four keys at once.
                GetState().ReplaceBorder(GetFormat(), 1360);
                return true;
            }
            if (Is(keyword, 1247294685))
            {
                GetState().ReplaceBorder(GetFormat(), 1380);
                return true;
            }
            if (Is(keyword, 1247294664))
            {
                GetState().ReplaceBorder(GetFormat(), 1350);
                return true;
            }
            if (Is(keyword, 1247294625))
            {
                GetState().ReplaceBorder(GetFormat(), 1370);
                return true;
            }
            if (Is(keyword, 1247294554))
            {
                GetState().ReplaceBorder(GetFormat(), 1390);
                return true;
            }
            if (Is(keyword, 1247294539))
            {
                GetState().ReplaceBorder(GetFormat(), 1400);
                return true;
            }
            if (Is(keyword, 1247291681))
            {
                GetState().ReplaceBorders(GetFormat(), new int[] { 1350, 1370, 1360, 1380 });
                return true;
            }
            if (Is(keyword, 1247295754))
            {
                int listId = d.ParseInt();
                // Stores whatever the document's list collection returns for the id; nothing here
                // checks that the list exists.
                GetFormat().SetAttr(1120, GetState().GetDocument().Lists.GetListById(listId));
                return true;
            }
            if (Is(keyword, 1247294801))
            {
                int value = d.ParseInt();
                // Adds 256 to negative values: -1 becomes 255 and -256 becomes 0, while values
                // below -256 stay negative.
                if (value < 0)
                    value = 256 + value;
                GetFormat().SetAttr(1110, value);
                return true;
            }
            if (Is(keyword, 1247291813))
            {
                GetFormat().SetAttr(1440, (DropCapPosition)d.ParseInt());
                return true;
            }
            if (Is(keyword, 1247292109))
            {
                GetFormat().SetAttr(1450, d.ParseInt());
                return true;
            }
            if (Is(keyword, 1247291623))
            {
                GetFormat().SetAttr(1022, true);
                return true;
            }
            if (Is(keyword, 1247292288))
            {
                GetFormat().SetAttr(1560, false);
                return true;
            }
            if (Is(keyword, 1247292380))
            {
                GetFormat().SetAttr(1560, true);
                return true;
            }
            if (Is(keyword, 1247236339))
            {
                // In a right-to-left context this keyword writes 1160, the key the next-but-one
                // keyword always uses; otherwise it writes 1620.
                SetIndent(GetState().IsRightToLeftContext() ? 1160 : 1620, d.ParseInt());
                return true;
            }
            if (Is(keyword, 1247236237))
            {
                // Same right-to-left switch, choosing 1150 instead of 1630.
                SetIndent(GetState().IsRightToLeftContext() ? 1150 : 1630, d.ParseInt());
                return true;
            }
            if (Is(keyword, 1247291678))
            {
                SetIndent(1160, d.ParseInt());
                return true;
            }
            if (Is(keyword, 1247291659))
            {
                SetIndent(1150, d.ParseInt());
                return true;
            }
            if (Is(keyword, 1247291993))
            {
                int spacing = d.ParseInt();
                // A zero value with more than one trailing byte is skipped completely, leaving
                // both spacing and the auto flag untouched.
                if (spacing == 0 && d.GetTrailingBytes() > 1)
                    return true;

                // The flag is set before the branches so that a later spacing-rule keyword can
                // tell an auto value from an explicit one.
                mIsAutoLineSpacing = spacing == 0;
                if (spacing == 0)
                {
                    GetFormat().SetLineSpacing(240);
                    GetFormat().SetLineSpacingRule(LineSpacingRule.Multiple);
                    return true;
                }
                // The sign picks the rule: 360 gives 360 AtLeast, and -360 gives 360 Exactly.
                GetFormat().SetLineSpacing(Math.Abs(spacing));
                GetFormat().SetLineSpacingRule(spacing > 0 ? LineSpacingRule.AtLeast : LineSpacingRule.Exactly);
                return true;
            }
            if (Is(keyword, 1247292274))
            {
                bool isMultiple = d.HasNonZeroTail();
                // Depends on the spacing keyword coming first; the flag is cleared so that a
                // second rule keyword takes the normal path.
                if (mIsAutoLineSpacing)
                {
                    GetFormat().SetLineSpacing(240);
                    GetFormat().SetLineSpacingRule(isMultiple ? LineSpacingRule.Multiple : LineSpacingRule.AtLeast);
                    mIsAutoLineSpacing = false;
                    return true;
                }
                object spacingInfo = GetFormat().FetchAttr(1650);
                // Nothing changes when the multiple flag is off, or when the stored spacing info
                // is already Exactly, so an exact value set earlier is kept.
                if (!isMultiple || spacingInfo != null && ((FieldInfo2)spacingInfo).GetSpacingRule() == LineSpacingRule.Exactly)
                    return true;
                GetFormat().SetLineSpacingRule(LineSpacingRule.Multiple);
                return true;
            }
            if (Is(keyword, 1247294711) || Is(keyword, 1247291721))
            {
                GetFormat().SetAttr(1280, (OutlineLevel)d.ParseInt());
                return true;
            }
            if (Is(keyword, 1247291648))
            {
                // Alignment keywords only mark the pending stop; it joins the collection when a
                // position keyword arrives.
                mTabStop.Alignment = TabAlignment.Right;
                return true;
            }
            if (Is(keyword, 1247291645))
            {
                mTabStop.Alignment = TabAlignment.Center;
                return true;
            }
            if (Is(keyword, 1247294620))
            {
                mTabStop.Alignment = TabAlignment.Decimal;
                return true;
            }
            if (Is(keyword, 1247292021))
            {
                mTabStop.Alignment = TabAlignment.Bar;
                // This alignment commits the stop straight away, using its own numeric value as
                // the position.
                AddTabStop(d);
                return true;
            }
            if (Is(keyword, 1247292092))
            {
                mTabStop.Alignment = TabAlignment.List;
                return true;
            }
            if (Is(keyword, 1247291991))
            {
                AddTabStop(d);
                return true;
            }
            if (Is(keyword, 1247294797))
            {
                GetFormat().SetAttr(1310, d.ParseInt());
                return true;
            }
            if (Is(keyword, 1247294777))
            {
                GetFormat().SetAttr(1430, DocumentFormatConverter.CreateRowHeight(d.ParseInt()));
                return true;
            }
            if (Is(keyword, 1247294773) || Is(keyword, 1247294532))
            {
                GetFormat().SetAttr(1292, d.ParseInt());
                return true;
            }
            if (Is(keyword, 1247294753) || Is(keyword, 1247294517))
            {
                GetFormat().SetAttr(1302, d.ParseInt());
                return true;
            }
            if (Is(keyword, 1247294487) || Is(keyword, 1247292268) || Is(keyword, 1247292194) ||
                Is(keyword, 1247292183) || Is(keyword, 1247292067) || Is(keyword, 1247291891))
            {
                // All six keywords pass their own text to ParseWrapType, so one branch covers
                // every wrap type.
                GetFormat().SetAttr(1340, DocumentFormatConverter.ParseWrapType(d.GetAsString()));
                return true;
            }
            if (Is(keyword, 1247294502))
            {
                GetFormat().SetAttr(1520, d.HasNonZeroTail());
                return true;
            }
            if (Is(keyword, 1247291797))
            {
                GetFormat().SetAttr(1500, d.ParseInt());
                return true;
            }
            if (Is(keyword, 1247291781))
            {
                GetFormat().SetAttr(1490, d.ParseInt());
                return true;
            }
            if (Is(keyword, 1247294464))
            {
                ShadingHelper.ApplyPattern(GetShading(), d);
                return true;
            }
            if (Is(keyword, 1247294651))
            {
                ShadingHelper.ApplyForeColor(GetState(), GetShading(), d);
                return true;
            }
            if (Is(keyword, 1247294646))
            {
                ShadingHelper.ApplyBackColor(GetState(), GetShading(), d);
                return true;
            }
            if (Is(keyword, 1247292324))
            {
                // The parsed number indexes the style stack directly; there is no range check
                // here.
                GetState().SetCurrentStyleName(GetState().GetStyleStack()[d.ParseInt()]);
                return true;
            }
            if (Is(keyword, 1247292254))
            {
                GetState().SetLastDate(DocumentFormatConverter.UnpackDateTime(d.ParseInt()));
                return true;
            }
            if (Is(keyword, 1247291873))
            {
                GetFormat().SetAttr(1660, d.HasNonZeroTail());
                return true;
            }
            if (Is(keyword, 1247292050))
            {
                GetFormat().SetAttr(1145, true);
                return true;
            }
            if (Is(keyword, 1247294893))
            {
                GetFormat().SetAttr(1585, d.ParseInt());
                return true;
            }
            if (Is(keyword, 1247292164) || Is(keyword, 1247291863) || Is(keyword, 1247291765) ||
                Is(keyword, 1247291709) || Is(keyword, 1247291592))
            {
                // The keyword text itself picks the item kind, in the same way as the wrap-type
                // branch.
                GetFormat().SetAttr(1590, DocumentFormatConverter.ParseItemKind(d.GetAsString()));
                return true;
            }
            if (Is(keyword, 1247294749) || Is(keyword, 1247292401) || Is(keyword, 1247292137) ||
                Is(keyword, 1247291931) || Is(keyword, 1247291626))
            {
                // These keywords are recognised only to report a minor formatting loss and do not
                // touch the format.
                GetState().RaiseMinorFormattingLoss(d.GetAsString());
                return true;
            }
            if (Is(keyword, 1247291981))
            {
                int kashida = d.ParseInt();
                // 10 selects medium and 20 high; any other value, including 0, selects low.
                if (kashida == 10)
                    GetFormat().SetAttr(1610, ParagraphAlignment.ArabicMediumKashida);
                else if (kashida == 20)
                    GetFormat().SetAttr(1610, ParagraphAlignment.ArabicHighKashida);
                else
                    GetFormat().SetAttr(1610, ParagraphAlignment.ArabicLowKashida);
                return true;
            }
            if (Is(keyword, 1247291963))
            {
                GetFormat().SetAttr(1610, ParagraphAlignment.ThaiDistributed);
                return true;
            }
        }
        // Reached with keyword null as well, and ProcessListLevelKeyword then returns false.
        return ProcessListLevelKeyword(d);
    }

    private void SetListIndex(int listIndex)
    {
        // Values over 31681 are dropped without any warning.
        if (listIndex <= 31681)
            GetState().GetColorTable().SetListIndex(listIndex);
    }

    private bool ProcessListLevelKeyword(ValueBuffer d)
    {
        string keyword = d.GetAsString();
        if (keyword == null)
            return false;

        // Every list-level keyword other than the blob and byte keywords goes through
        // EnsureListFormat first, so it re-enables the format and attaches it to the current
        // paragraph format; the byte keywords and the end of a level-text blob call it only when
        // no format exists yet.
        if (Is(keyword, 1247291569))
        {
            EnsureListFormat();
            mListFormat.SetStyleName(GetState().GetStyleStack()[d.ParseInt()]);
            return true;
        }
        if (Is(keyword, 1247291554))
        {
            EnsureListFormat();
            mListFormat.SetDate(DocumentFormatConverter.UnpackDateTime(d.ParseInt()));
            return true;
        }
        if (Is(keyword, 1247291517))
        {
            EnsureListFormat();
            // Runs after EnsureListFormat, which has just enabled the format, so the disabled
            // state is the one that lasts.
            mListFormat.SetEnabled(false);
            mListFormat.SetIsEmpty(true);
            return true;
        }
        if (Is(keyword, 1247291461))
        {
            BeginBlob(d);
            return true;
        }
        if (Is(keyword, 1247291539))
        {
            EndBlob();
            return true;
        }
        if (Is(keyword, 1247291503))
        {
            // Only the low eight bits of the value are kept.
            mTextBytes.WriteByte((byte)d.ParseInt());
            return true;
        }
        if (Is(keyword, 1247291481))
        {
            // Ten or more level-number bytes are swallowed once nine slots are full.
            if (mLevelNumberIndex >= 9)
                return true;
            if (mListFormat == null)
                EnsureListFormat();
            byte[] levelNumbers = mListFormat.GetLevelNumbers();
            levelNumbers[mLevelNumberIndex++] = (byte)d.ParseInt();
            return true;
        }
        if (Is(keyword, 1247291467))
        {
            if (mNumberStyleByteIndex >= 18)
                return true;
            // Pairs form little-endian values: low byte 3 then high byte 1 give 3 | 1 << 8 = 259,
            // which is stored in slot index / 2.
            int shift = mNumberStyleByteIndex & 1;
            mPendingNumberStyle |= (byte)d.ParseInt() << shift * 8;
            if (MathUtil.IsOdd(mNumberStyleByteIndex))
            {
                if (mListFormat == null)
                    EnsureListFormat();
                mListFormat.GetNumberStyles()[mNumberStyleByteIndex / 2] = (NumberStyle)mPendingNumberStyle;
                mPendingNumberStyle = 0;
            }
            mNumberStyleByteIndex++;
            return true;
        }
        if (Is(keyword, 1247291532))
        {
            if (mIndentByteIndex >= 36)
                return true;
            int index = mIndentByteIndex / 4;
            int shift = mIndentByteIndex & 3;
            // ORs the byte into its position; byte index 5 lands in slot 1, bits 8 to 15, so the
            // slot gets the right value only if it held zero before.
            if (mListFormat == null)
                EnsureListFormat();
            mListFormat.GetIndents()[index] |= (byte)d.ParseInt() << shift * 8;
            mIndentByteIndex++;
            return true;
        }
        // Returning false lets the base class try the keyword elsewhere.
        return false;
    }

    private void BeginBlob(ValueBuffer d)
    {
        // Each kind resets only its own cursor, so starting one blob leaves the other streams'
        // progress alone; unknown kinds reset nothing.
        mBlobKind = d.ParseInt();
        switch (mBlobKind)
        {
            case 0:
                mTextBytes = new ByteSink();
                return;
            case 1:
                mLevelNumberIndex = 0;
                return;
            case 2:
                mPendingNumberStyle = 0;
                mNumberStyleByteIndex = 0;
                return;
            case 3:
                mIndentByteIndex = 0;
                return;
            default:
                return;
        }
    }

    private void EndBlob()
    {
        // Blobs of kind 1, 2 and 3 are applied byte by byte as they arrive, so only level text
        // needs work at the end.
        if (mBlobKind == 0)
            ApplyLevelText();
    }

    private void ApplyLevelText()
    {
        // The first two bytes are skipped; an 8-byte stream leaves 6 bytes, which decode as 3
        // UTF-16 little-endian characters.
        int length = mTextBytes.Length() - 2;
        // Two or fewer bytes keep the current level text.
        if (length <= 0)
            return;
        byte[] bytes = new byte[length];
        mTextBytes.CopyTo(2, bytes, 0, length);
        if (mListFormat == null)
            EnsureListFormat();
        mListFormat.SetLevelText(Encoding.Unicode.GetString(bytes));
    }

    private void EnsureListFormat()
    {
        if (mListFormat == null)
            mListFormat = new ListFormat2();
        // Enabled on every call, so any list-level keyword cancels an earlier disable unless that
        // keyword disables it again.
        mListFormat.SetEnabled(true);
        // Re-attached each time because ResetParagraph clears the format's attributes but may
        // leave this field set when a paragraph ends another way.
        GetFormat().SetListFormat(mListFormat);
    }

    private void AddTabStop(ValueBuffer d)
    {
        // The collection is created only when the first stop is committed.
        if (GetFormat().GetTabStops() == null)
            GetFormat().SetTabStops(new TabStopCollection());
        mTabStop.SetPositionTwips(d.ParseInt());
        GetFormat().GetTabStops().Add(mTabStop);
        // A fresh instance keeps later alignment or leader keywords from changing the stop that
        // was just added.
        mTabStop = new TabStop();
    }

    protected override bool ProcessAlignmentKeyword(ValueBuffer d)
    {
        // The maps are tried in a fixed order and the first one that recognises the name wins, so
        // a name known to two maps always goes to the earlier one.
        int value = EnumNameMaps2.ParseParagraphAlignment(d.GetAsString());
        if (value != int.MinValue)
        {
            GetFormat().SetAttr(1610, (ParagraphAlignment)value);
            return true;
        }
        value = EnumNameMaps2.ParseBaselineAlignment(d.GetAsString());
        if (value != int.MinValue)
        {
            GetFormat().SetAttr(1510, (BaselineAlignment)value);
            return true;
        }
        value = EnumNameMaps2.ParseTabLeader(d.GetAsString());
        if (value != int.MinValue)
        {
            // A leader changes only the pending tab stop, not the format, and applies to whichever
            // stop is committed next.
            mTabStop.Leader = (TabLeader)value;
            return true;
        }
        value = EnumNameMaps2.ParseHorizontalAlignment(d.GetAsString());
        if (value != int.MinValue)
        {
            GetFormat().SetAttr(1290, (ZenbeMex.Drawing.HorizontalAlignment)value);
            return true;
        }
        value = EnumNameMaps2.ParseVerticalAlignment(d.GetAsString());
        if (value != int.MinValue)
        {
            GetFormat().SetAttr(1300, (ZenbeMex.Drawing.VerticalAlignment)value);
            return true;
        }
        value = EnumNameMaps2.ParseRelativeHorizontal(d.GetAsString());
        if (value != int.MinValue)
        {
            GetFormat().SetAttr(1320, (ZenbeMex.Drawing.RelativeHorizontalPosition)value);
            return true;
        }
        value = EnumNameMaps2.ParseRelativeVertical(d.GetAsString());
        if (value != int.MinValue)
        {
            GetFormat().SetAttr(1330, (ZenbeMex.Drawing.RelativeVerticalPosition)value);
            return true;
        }
        value = EnumNameMaps2.ParseTextureIndex(d.GetAsString());
        if (value != int.MinValue)
        {
            ShadingHelper.ApplyTexture(GetShading(), (TextureIndex)value);
            return true;
        }
        value = EnumNameMaps2.ParseTextOrientation(d.GetAsString());
        if (value != int.MinValue)
        {
            GetFormat().SetAttr(1480, (TextOrientation)value);
            return true;
        }
        return false;
    }

    private void SetIndent(int key, int value)
    {
        // Only values accepted for the RTF load format are stored; anything else is reported
        // through a formatted warning and ignored.
        if (ParagraphFormat3.IsValidValue(value, LoadFormat.Rtf))
        {
            GetFormat()[key] = value;
            return;
        }
        GetState().RaiseFormattedWarning(StringTable.GetString(1247577568), new object[] { value });
    }

    private ParagraphFormat3 GetFormat()
    {
        // Resolved on every call, so with no fixed target each write goes to whichever target the
        // control word table currently reports.
        return GetTarget().ParagraphFormat;
    }

    private IListLevelTarget GetTarget()
    {
        if (mTarget == null)
        {
            IListLevelTarget target = GetState().GetControlWordTable().GetCurrentTarget();
            return target;
        }
        return mTarget;
    }

    private Shading GetShading()
    {
        // All shading keywords share the one Shading stored under key 1460, so pattern, colours
        // and texture build on each other.
        return ShadingHelper.GetShading(GetFormat(), 1460);
    }
}
