/// <summary>
/// Handles paragraph, numbering and section property groups.
/// </summary>
internal sealed partial class NodeInsertionHandler : FieldHandlerBase2, IListFormatHost
{
    private object mSavedValue1;
    private object mSavedValue2;
    private object mSavedValue3;
    private object mSavedValue4;
    /// <summary>
    /// Stored under key 1125 of the current table when a paragraph-properties group ends, if
    /// non-null.
    /// </summary>
    private object mParagraphValue;
    /// <summary>
    /// Stored under key 1580 in the same way.
    /// </summary>
    private object mParagraphExtraValue;
    /// <summary>
    /// Properties gathered for the group being closed; merged and attached as style info when the
    /// group ends.
    /// </summary>
    private PropertyMap mProperties;
    private SectionTokenHandler mSectionHandler;
    private RtfParagraphTokenHandler mParagraphHandler;
    private NumberFormatHandler mNumberingHandler;

    internal NodeInsertionHandler(ParserContext context)
        : base(context)
    {
    }

    /// <summary>
    /// Dispatches on the kind on top of the reader's destination stack; Unsupported groups are
    /// swallowed and any other kind goes to the base.
    /// </summary>
    internal override void StartGroup(ByteBuffer3 buffer)
    {
        switch (GetCurrentKind())
        {
            case NodeKind4.ParagraphProperties:
                StartParagraphProperties();
                return;
            case NodeKind4.NumberingProperties:
                StartNumberingProperties();
                return;
            case NodeKind4.SectionProperties:
                StartSectionProperties();
                return;
            case NodeKind4.Unsupported:
                break;
            default:
                base.StartGroup(buffer);
                break;
        }
    }

    internal override void HandleKeyword(ByteBuffer3 buffer)
    {
        // The base sees a keyword only when TryHandleKeyword returns false, which happens just for
        // kinds outside the four listed.
        if (!TryHandleKeyword(buffer))
            base.HandleKeyword(buffer);
    }

    internal override void EndGroup()
    {
        switch (GetCurrentKind())
        {
            case NodeKind4.ParagraphProperties:
                EndParagraphProperties();
                return;
            case NodeKind4.NumberingProperties:
                EndNumberingProperties();
                return;
            case NodeKind4.SectionProperties:
                EndSectionProperties();
                return;
            case NodeKind4.Unsupported:
                break;
            default:
                base.EndGroup();
                break;
        }
    }

    /// <summary>
    /// Steps, in order: adjust spacing on both the table and the collected properties; if the table
    /// has key 1000 and the collected set does not, give the collected set its default so
    /// FillMissingFrom cannot copy the table's value in; fill the other gaps from the table; drop
    /// keys 1610, 1640, 1620 and 1630; store the saved values; attach style info only when
    /// properties remain.
    /// </summary>
    private void EndParagraphProperties()
    {
        StyleSpacingAdjuster.AdjustStyle((ILegacyCollection)CurrentTable());
        StyleSpacingAdjuster.AdjustStyle((ILegacyCollection)(ParagraphFormatData2)mProperties);
        bool hasTargetValue = CurrentTable().GetValue(1000) != null;
        bool hasOwnValue = mProperties.GetValue(1000) != null;
        if (hasTargetValue && !hasOwnValue)
            mProperties.SetValue(1000, mProperties.GetDefault(1000));
        mProperties.FillMissingFrom(CurrentTable());
        mProperties.Remove(1610);
        mProperties.Remove(1640);
        mProperties.Remove(1620);
        mProperties.Remove(1630);
        if (mParagraphValue != null)
            CurrentTable().SetValue(1125, mParagraphValue);
        if (mParagraphExtraValue != null)
            CurrentTable().SetValue(1580, mParagraphExtraValue);
        if (mProperties.Count() > 0)
            CurrentTable().AddStyleInfo(new CellStyleInfo((ParagraphFormatData2)mProperties, Context.GetStyleSheet(), Context.GetFontTable()));
    }

    private void EndSectionProperties()
    {
        // A section without key 2030 gets NewPage before its values are copied into the collected
        // properties.
        if (CurrentSection().GetValue(2030) == null)
            CurrentSection().SetValue(2030, ZenbeMex.SectionStart.NewPage);
        mProperties.FillMissingFrom(CurrentSection());
        // Unlike the paragraph case, style info is added even when no properties were collected.
        CurrentSection().AddStyleInfo(new CellStyleInfo((SectionProperties)mProperties, Context.GetStyleSheet(), Context.GetFontTable()));
    }

    private bool TryHandleKeyword(ByteBuffer3 buffer)
    {
        switch (GetCurrentKind())
        {
            case NodeKind4.ParagraphProperties:
                return mParagraphHandler.HandleKeyword(buffer);
            case NodeKind4.NumberingProperties:
                return mNumberingHandler.HandleKeyword(buffer);
            case NodeKind4.SectionProperties:
                return mSectionHandler.HandleKeyword(buffer);
            case NodeKind4.Unsupported:
                // Unsupported keywords report as handled, so the base never processes them.
                return true;
            default:
                return false;
        }
    }

    public FontProperties CurrentList()
    {
        // These accessors read the builder's current state on each call rather than caching it.
        return GetBuilder().GetState().CurrentList();
    }

    public ParagraphFormatData2 CurrentTable()
    {
        return GetBuilder().GetState().CurrentTable();
    }

    private SectionProperties CurrentSection()
    {
        return GetBuilder().GetState().CurrentSection();
    }

    private NodeKind4 GetCurrentKind()
    {
        // Peeks without popping, so the kind reflects the innermost open destination.
        return Context.GetReader().GetDestinationStack().Peek().GetKind();
    }
}
