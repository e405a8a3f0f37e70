/*
 * Keeps the layout state of an entity placed on a line. It packs small flags and fields into one
 * ushort and keeps rarer data in a ShapeAttributes object that is created on first write. Width is
 * built from ContentWidth, which is the measured text scaled by Measurer and cached until reset,
 * plus border spacing. Edges and margins combine font metrics from Document() with scale ratios.
 * Neighbour lookups use the tree links unless explicit previous and next overrides are stored in
 * extraData. Setters that change appearance push ChangeFlags to the container, and CanMergeWith
 * and ReplaceNode let an entity take over its previous sibling.
 */
using System;
using ZenbeMex;
using ZenbeMex.Fields;
using ZenbeMex.Layout;
using ZenbeMex.Shaping;

/// <summary>
/// Base class for all classes containing info to show part of the document.
/// </summary>
internal abstract partial class LayoutEntity : LayoutEntity2, IVersionable
{
    private BaselineShift document;
    /// <summary>
    /// Stored as a short, so SetLevel keeps only the low 16 bits of the int it receives.
    /// </summary>
    private short level;
    [ZenbeMex.XAttr.Mutable]
    private ushort flags;
    private IVersionable previousNode;
    [ZenbeMex.XAttr.Link]
    private IVersionable nextNode;
    private long sequence;
    /// <summary>
    /// Created only when first needed (see EnsureExtraData), so null means no parent, settings,
    /// link overrides, custom spacing, font kind or layout settings are stored.
    /// </summary>
    protected ShapeAttributes extraData;

    internal abstract int EntityKind { get; }

    internal abstract LayoutEntity Clone();

    /// <summary>
    /// int.MinValue means no order has been assigned; HasDefaultOrder and ResetOrder test and
    /// restore this value.
    /// </summary>
    private int order = int.MinValue;
    /// <summary>
    /// int.MinValue marks the cached width as stale, so the next ContentWidth read measures again.
    /// </summary>
    protected int contentWidth = int.MinValue;

    protected LayoutEntity()
    {
    }

    /// <summary>
    /// Every entity of this base type reports itself as a span to the layout tree.
    /// </summary>
    internal override LayoutElementKinds Kind()
    {
        return LayoutElementKinds.Span;
    }

    internal override bool IsPrimary()
    {
        return true;
    }

    /// <summary>
    /// Ignored here, so IsPrimary keeps returning true.
    /// </summary>
    internal override void SetPrimary(bool value)
    {
    }

    [ZenbeMex.XAttr.DisplayName]
    internal bool IsBlank()
    {
        // Blank means no layout flag bit is set and no parent is attached.
        return GetLayoutFlags() == 0 && !HasParent();
    }

    protected virtual void ReleaseResources()
    {
        // Marks descendants first, then marks the entity unless it is hidden, and only after that
        // resets cached paragraph widths of an enclosing cell.
        FlagPropagator.MarkDescendants(this);
        FlagPropagator.MarkUnlessHidden(this);
        ResetParagraphWidths();
    }

    internal override void Detach()
    {
        // Runs before base.Detach, so ResetParagraphWidths still reads the span parent the entity
        // has before detaching.
        ReleaseResources();
        base.Detach();
    }

    internal LayoutEntity PreviousSibling2()
    {
        // Returns the previous linked entity only when it sits on the same line, so the walk never
        // crosses a line break.
        if (GetPrevLinked() == null || GetPrevLinked().GetLine() != GetLine())
            return null;
        return GetPrevLinked();
    }

    internal LayoutEntity NextSibling3()
    {
        // Same rule as PreviousSibling2 in the other direction: a linked neighbour on another line
        // gives null.
        if (GetNextLinked() == null || GetNextLinked().GetLine() != GetLine())
            return null;
        return GetNextLinked();
    }

    internal override bool HasNoPrevious()
    {
        return GetPrev() == null;
    }

    internal override bool HasNoNext()
    {
        return GetNext() == null;
    }

    internal override bool SetFlag(ChangeFlags changeFlags)
    {
        // Only layout changes travel further. The container gets the same flags and the owner is
        // invalidated, and the method always reports false.
        if ((changeFlags & ChangeFlags.Layout) != 0)
        {
            if (GetContainer() != null)
                GetContainer().SetFlag(changeFlags);
            if (GetOwner() != null)
                GetOwner().Invalidate();
        }
        return false;
    }

    internal override int AvailableWidth
    {
        get
        {
            // The available width is the distance from the line's left offset to its baseline
            // value, as the line metrics report it.
            return GetLine().GetBaseline() - GetLine().GetMetrics().leftOffset;
        }
    }

    internal override int Width()
    {
        // For example, content 500 with a start border of width 10 and no end border gives 510.
        return ContentWidth + GetLeadingSpacing() + GetTrailingSpacing();
    }

    internal override void SetWidthHint(int value)
    {
    }

    internal override int Height()
    {
        // Height comes from the container's line height, so a container must be set before this is
        // called.
        return GetContainer().GetLineHeight();
    }

    internal override void SetIndex(int value)
    {
    }

    internal override int LeadingOffset
    {
        get
        {
            // A collapsed entity has no leading offset; otherwise it is one unit width from the
            // document's font metrics.
            if (IsCollapsed())
                return 0;
            return Document().GetFontMetrics().GetUnitWidth();
        }
    }

    [ZenbeMex.XAttr.DisplayName]
    internal bool IsFlagged()
    {
        return (GetLayoutFlags() & LayoutFlags.Flagged) != 0;
    }

    internal void SetFlagged(bool value)
    {
        // The layout flags are written only when the value differs from the current flagged
        // state.
        if (value != IsFlagged())
            SetLayoutFlags(value ? GetLayoutFlags() | LayoutFlags.Flagged : GetLayoutFlags() & ~LayoutFlags.Flagged);
    }

    internal virtual CellRole GetPhase()
    {
        return CellRole.None;
    }

    internal int GetLevel()
    {
        return level;
    }

    internal void SetLevel(int value)
    {
        level = (short)value;
    }

    internal virtual UnicodeScript Script
    {
        get
        {
            return UnicodeScript.Unknown;
        }
    }

    internal virtual string Text
    {
        get
        {
            return null;
        }
    }

    internal virtual bool HasText
    {
        get
        {
            return false;
        }
    }

    internal virtual int TextStart
    {
        get
        {
            return 0;
        }
    }

    internal virtual int CharCount
    {
        get
        {
            return 0;
        }
    }

    internal virtual bool IsInline()
    {
        return false;
    }

    internal virtual CharType GetFontKind()
    {
        CharType charType;
        // A fill of zero counts as unset, so the default for EntityKind is used both when no
        // extraData exists and when its fill was never written.
        if (!HasExtraData() || extraData.GetFill() == 0)
            charType = CharWidths.GetDefaultCharType(EntityKind);
        else
            charType = extraData.GetFill();
        return charType;
    }

    internal virtual void SetFontKind(CharType value)
    {
        // Always creates extraData, even when the value equals the default.
        EnsureExtraData();
        extraData.SetFill(value);
    }

    internal virtual FieldState GetDirection()
    {
        return FieldState.None;
    }

    internal virtual void SetHint(Alignment2 value)
    {
    }

    internal virtual LayoutEntity GetLinkedEntity()
    {
        return null;
    }

    internal virtual void SetLinkedEntity(LayoutEntity value)
    {
    }

    internal virtual StoryType GetStoryType()
    {
        return StoryType.None;
    }

    /// <summary>Get the value of tab leader of this node.</summary>
    internal virtual TabLeader GetTabLeader()
    {
        return TabLeader.None;
    }

    /// <summary>Set the value of tab leader of this node.</summary>
    internal virtual void SetTabLeader(TabLeader tabLeader)
    {
    }

    internal virtual LayoutEntity GetChildAt(int index)
    {
        throw new InvalidOperationException();
    }

    internal virtual bool IsWrappable(bool value)
    {
        return false;
    }

    /// <summary>
    /// Position is the whole ContentWidth plus whatever border spacing GetEdgeSpacing adds for this
    /// character number.
    /// </summary>
    internal virtual int GetPositionAt(int charNo)
    {
        return ContentWidth + GetEdgeSpacing(charNo);
    }

    internal virtual char GetCharAt(int charNo)
    {
        return Text[charNo];
    }

    [ZenbeMex.XAttr.ReturnsNull(true)]
    internal virtual BorderSet3 GetSpanData()
    {
        return null;
    }

    internal virtual void SetSpanData(BorderSet3 value)
    {
    }

    internal virtual TextboxStory GetLineBox(bool value)
    {
        throw new InvalidOperationException();
    }

    internal virtual BoxMetrics GetBoxMetrics(bool value)
    {
        throw new InvalidOperationException();
    }

    internal virtual DocumentContext8 GetShading()
    {
        return null;
    }

    internal virtual void SetShading(DocumentContext8 value)
    {
    }

    /// <summary>
    /// Collapsed entities have no left edge; otherwise ComputeLeftEdge picks one of four metric
    /// combinations.
    /// </summary>
    internal virtual int GetLeftEdge()
    {
        if (IsCollapsed())
            return 0;
        return ComputeLeftEdge();
    }

    /// <summary>
    /// Floating entities get no right edge, but they can still have a left edge.
    /// </summary>
    internal virtual int GetRightEdge()
    {
        if (IsCollapsed())
            return 0;
        if (IsFloating)
            return 0;
        return ComputeRightEdge();
    }

    private int ComputeLeftEdge()
    {
        // Uses the line's body when there is no owner, and this entity's own body otherwise.
        BodyHelper body = GetOwner() == null ? GetLine().GetBody() : GetBody();
        bool isStart = body.IsStart();
        bool isEnd = body.IsEnd();
        bool isFormatRevision = Document().GetFormatting().GetRevisionInfo().IsFormatRevision();
        int edge;
        // Branch order matters: not start and not end adds bearing and padding; start-only without
        // format revision uses bearing; end-only without format revision uses the start indent;
        // both, or a format revision on either, subtracts the overhang from the bearing.
        if (!isStart && !isEnd)
            edge = Document().GetFontMetrics().GetLeftBearing() + Document().GetFontMetrics().GetLeftPadding();
        else if (isStart && !isEnd && !isFormatRevision)
            edge = Document().GetFontMetrics().GetLeftBearing();
        else if (!isStart && !isFormatRevision)
            edge = Document().GetFontMetrics().GetStartIndent();
        else
            edge = Document().GetFontMetrics().GetLeftBearing() - Document().GetFontMetrics().GetLeftOverhang();
        // The scale offset is added after the branch choice, so every case gets it.
        int offset = GetLeftScaleOffset();
        return edge + offset;
    }

    private int ComputeRightEdge()
    {
        int edge = Document().GetFontMetrics().GetRightBearing();
        int offset = GetRightScaleOffset();
        return edge + offset;
    }

    private int GetLeftScaleOffset()
    {
        ScaleInfo scaleInfo = GetScaleInfo();
        if (scaleInfo != null)
            return (int)(Document().GetFontMetrics().GetUnitWidth() * scaleInfo.GetLeftRatio());
        return 0;
    }

    private int GetRightScaleOffset()
    {
        ScaleInfo scaleInfo = GetScaleInfo();
        if (scaleInfo != null)
            return (int)(Document().GetFontMetrics().GetUnitWidth() * scaleInfo.GetRightRatio());
        return 0;
    }

    /// <summary>
    /// By default only non-floating entities have a padding box; subclasses may change this.
    /// </summary>
    protected virtual bool HasPaddingBox()
    {
        return !IsFloating;
    }

    internal int GetTotalWidthWithPadding()
    {
        if (IsCollapsed())
            return 0;
        if (!HasPaddingBox())
            return 0;
        // Calls the Compute methods directly, skipping the collapsed and floating checks of
        // GetLeftEdge and GetRightEdge, which are handled above. For example, edges 3 and 4 with
        // font spacing 1 give 3 + 4 + 2 = 9.
        return ComputeLeftEdge() + ComputeRightEdge() + 2 * GetFontSpacing();
    }

    internal int GetLeftMargin()
    {
        if (IsCollapsed())
            return 0;
        if (IsFloating)
            return GetLeftEdge();
        if (ShouldSkipMargins())
            return GetLeftEdge() + GetFontSpacing();
        // The adjustment is subtracted on the left and clamped at zero; edge 4, font spacing 2 and
        // adjustment 10 give max(0, -4) = 0.
        return Math.Max(0, GetLeftEdge() + GetFontSpacing() - Document().GetSpacingAdjustment());
    }

    internal int GetRightMargin()
    {
        if (IsCollapsed())
            return 0;
        if (IsFloating)
            return GetRightEdge();
        if (ShouldSkipMargins())
            return GetRightEdge() + GetFontSpacing();
        // On the right side the same adjustment is added instead, so the clamp only matters when
        // the adjustment is negative.
        return Math.Max(0, GetRightEdge() + GetFontSpacing() + Document().GetSpacingAdjustment());
    }

    internal bool HasSolidCircleEmphasis()
    {
        // True only for solid-circle emphasis marks, over or under, and only when the language is
        // Japanese or Simplified Chinese.
        return (Document().GetEmphasisMark() == EmphasisMark.OverSolidCircle || Document().GetEmphasisMark() == EmphasisMark.UnderSolidCircle) && (LanguageTests.IsJapanese(Document().GetLanguageId()) || LanguageTests.IsSimplifiedChinese(Document().GetLanguageId()));
    }

    protected virtual bool ShouldSkipMargins()
    {
        return GetLine().GetBody().HasNoMargins();
    }

    internal virtual int ContentWidth
    {
        get
        {
            // Collapsed entities measure as zero without touching or filling the cache.
            if (IsCollapsed())
                return 0;
            if (int.MinValue == contentWidth)
                contentWidth = ComputeWidth(MeasureText(), CharCount);
            return contentWidth;
        }
        set
        {
            contentWidth = value;
        }
    }

    internal virtual int MeasureText()
    {
        return Document().GetFormatting().MeasureString(Text);
    }

    internal virtual int ComputeWidth(int width, int charCount)
    {
        // When UsesScale is true the base width is multiplied by ScaleFactor, which throws in this
        // class, so a subclass that turns on UsesScale must also override ScaleFactor.
        if (UsesScale)
            return Measurer.Scale(width, charCount, BaseWidth * ScaleFactor, GetExtraSpacing());
        return Measurer.Scale(width, charCount, BaseWidth, GetExtraSpacing());
    }

    internal int ComputeScaledWidth(int width)
    {
        if (UsesScale)
            return Measurer.Scale(width, BaseWidth * ScaleFactor);
        return Measurer.Scale(width, BaseWidth);
    }

    internal virtual int GetExtraSpacing()
    {
        int spacing = 0;
        if (GetLayoutSettings() != null)
        {
            // Layout settings take priority, and the first entity of those settings gets their
            // first-entity spacing instead of the regular one.
            spacing = GetLayoutSettings().GetFirstEntity() == this ? GetLayoutSettings().GetFirstSpacing() : GetLayoutSettings().GetSpacing();
        }
        else
        {
            // For example, document spacing 10 with a double start gives 20; base spacing 3
            // without a double end adds 3; custom spacing 2 brings the total to 25.
            spacing = Document().GetSpacing() * (HasDoubleStart ? 2 : 1) + GetBaseSpacing() * (HasDoubleEnd ? 2 : 1) + GetCustomSpacing();
        }
        // Scaling is applied only to a nonzero result and only when the document has scaling.
        if (spacing != 0 && Document().HasScaling())
            spacing = UnitConverter.ApplyScale(spacing, Document().GetScale().GetFactor());
        return spacing;
    }

    protected bool HasSpacingOverride()
    {
        // Settings marked as default do not count as an override, so BaseWidth then falls back to
        // the document value.
        return GetLayoutSettings() != null && !GetLayoutSettings().IsDefault();
    }

    protected virtual int BaseWidth
    {
        get
        {
            if (HasSpacingOverride())
                return GetLayoutSettings().GetBaseWidth();
            return Document().GetBaseWidth();
        }
    }

    protected virtual float ScaleFactor
    {
        get
        {
            throw new InvalidOperationException();
        }
    }

    protected virtual bool UsesScale
    {
        get
        {
            return false;
        }
    }

    internal int GetBaseSpacing()
    {
        // Returns zero when the document does not use line spacing. Otherwise a line is required
        // and its absence throws.
        if (!Document().UsesLineSpacing())
            return 0;
        if (GetLine() == null)
            throw new InvalidOperationException(StringTable2.Lookup(-2076977837));
        return GetLine().GetLineSpacing();
    }

    internal virtual bool IsCompact
    {
        [ZenbeMex.XAttr.DisplayName]
        get
        {
            return Document().IsCompact();
        }
    }

    internal bool HasCustomFormat()
    {
        // Reads the locked flag of extraData; without extraData the format counts as not custom.
        return HasExtraData() && extraData.IsLocked();
    }

    internal void SetCustomFormat(bool value)
    {
        EnsureExtraData();
        extraData.SetLocked(value);
    }

    internal bool KeepWithNext()
    {
        // Bit 1 of flags; KeepTogether, border start and end, empty container and page start use
        // bits 2, 4, 8, 16 and 32.
        return TestFlag(1);
    }

    internal void SetKeepWithNext(bool value)
    {
        SetFlag(1, value);
    }

    internal bool KeepTogether()
    {
        return TestFlag(2);
    }

    internal void SetKeepTogether(bool value)
    {
        SetFlag(2, value);
    }

    internal int GetCustomSpacing()
    {
        // Entities that do not support custom spacing always report zero, whatever extraData
        // holds.
        if (!SupportsCustomSpacing())
            return 0;
        if (!HasExtraData())
            return 0;
        return extraData.GetDepth();
    }

    internal void SetCustomSpacing(int value)
    {
        if (!SupportsCustomSpacing())
            return;
        // Writing zero when no extraData exists changes nothing, so no object is created for it.
        if (value == 0 && !HasExtraData())
            return;
        EnsureExtraData();
        extraData.SetDepth(value);
        // Custom spacing feeds GetExtraSpacing and so ComputeWidth, so the cached width must be
        // measured again.
        contentWidth = int.MinValue;
    }

    internal virtual bool SupportsCustomSpacing()
    {
        return false;
    }

    internal virtual float GetRatio(MeasureArgs args)
    {
        return 0f;
    }

    internal virtual void ResetLayout()
    {
        // Custom spacing goes back to zero, and the border and empty flags are cleared below.
        SetCustomSpacing(0);
        // IsEmptyContainer also returns true for an empty line, so a container notification can
        // happen even when bit 16 was never set.
        bool hadBorders = IsBorderStart() || IsBorderEnd() || IsEmptyContainer();
        SetBorderStart(false);
        SetBorderEnd(false);
        SetEmptyContainer(false);
        // The container is notified only when something border-related was set before the reset.
        if (hadBorders)
            SetFlag(ChangeFlags.Content | ChangeFlags.Layout);
    }

    internal bool IsMeasurable()
    {
        // An EntityKind of zero is never measurable.
        if (EntityKind == 0)
            return false;
        return !IsDisplayElement();
    }

    internal bool IsDisplayElement()
    {
        // Needs both the specific kind and display mode in the view options of the settings held
        // in extraData.
        return EntityKind == 25604 && GetSettings().GetViewOptions().IsDisplayMode();
    }

    [ZenbeMex.XAttr.DisplayName]
    internal bool IsHiddenByDisplay()
    {
        // Hidden means the visible bit is missing from the document's display flags.
        return !FlagHelper.HasFlag(Document().GetDisplayFlags(), FlagHelper.VisibleFlag);
    }

    internal bool HasParentFrame()
    {
        // Checks for a container first and throws with a looked-up message if there is none, then
        // asks the line about a frame.
        if (GetContainer() == null)
            throw new InvalidOperationException(StringTable2.Lookup(-2076977810));
        return GetLine().HasFrame();
    }

    internal LayoutSettings2 GetLayoutSettings()
    {
        if (!HasExtraData())
            return null;
        return extraData.GetShadow();
    }

    internal void SetLayoutSettings(LayoutSettings2 settings)
    {
        // Clearing settings on an entity without extraData is a no-op and does not allocate.
        if (!HasExtraData() && settings == null)
            return;
        EnsureExtraData();
        extraData.SetShadow(settings);
    }

    protected virtual void CopyTo(LayoutEntity target)
    {
        // The document, justification and layout flags are copied first, and then extraData on the
        // target may be replaced.
        target.SetDocument(Document());
        target.SetJustification(GetJustification());
        target.SetLayoutFlags(GetLayoutFlags());
        if (HasExtraData())
        {
            // Only the settings and alternative parent carry over, into a fresh ShapeAttributes
            // owned by the target. No new object is made when both are null.
            if (extraData.GetLine() != null || extraData.GetTextValue() != null)
            {
                target.extraData = new ShapeAttributes(target);
                target.extraData.SetLine(extraData.GetLine());
                target.extraData.SetTextValue(extraData.GetTextValue());
            }
        }
    }

    internal virtual bool IsPageBreak()
    {
        return false;
    }

    internal virtual bool IsSectionBreak()
    {
        return false;
    }

    [ZenbeMex.XAttr.DisplayName]
    internal int GetJustification()
    {
        // The three bits under mask 57344 hold 0 to 6 directly. The value 7 means the real value
        // is kept in extraData's rotation.
        int justification = ReadBits(57344, 13);
        if (justification > 6)
            justification = extraData.GetRotation();
        return justification;
    }

    internal void SetJustification(int value)
    {
        // For example, value 4 is stored in the bits only, while 9 or -1 store 7 in the bits and
        // the full value in extraData.
        if (0 <= value && value <= 6)
        {
            WriteBits(57344, 13, value);
            return;
        }
        WriteBits(57344, 13, 7);
        EnsureExtraData();
        extraData.SetRotation(value);
    }

    [ZenbeMex.XAttr.DisplayName]
    internal bool IsFrozen()
    {
        return (GetLayoutFlags() & LayoutFlags.Frozen) != 0;
    }

    internal void SetFrozen(bool value)
    {
        SetLayoutFlags(value ? GetLayoutFlags() | LayoutFlags.Frozen : GetLayoutFlags() & ~LayoutFlags.Frozen);
    }

    internal virtual bool IsCollapsed()
    {
        return (GetLayoutFlags() & LayoutFlags.Collapsed) != 0;
    }

    internal virtual void SetCollapsed(bool value)
    {
        // The layout flags change and notifications are sent only when the collapsed state
        // actually changes.
        if (value != IsCollapsed())
        {
            SetLayoutFlags(value ? GetLayoutFlags() | LayoutFlags.Collapsed : GetLayoutFlags() & ~LayoutFlags.Collapsed);
            SetFlag(ChangeFlags.Content | ChangeFlags.Layout);
        }
    }

    [ZenbeMex.XAttr.DisplayName]
    internal LayoutEntity GetParent()
    {
        // The parent lives in extraData, so an entity without extraData has no parent.
        if (HasExtraData())
            return extraData.GetPrimaryValue();
        return null;
    }

    internal void SetParent(LayoutEntity parent)
    {
        // Only a non-null parent forces extraData to be created; clearing on an entity without
        // extraData does nothing.
        if (parent != null)
            EnsureExtraData();
        if (HasExtraData())
            extraData.SetPrimaryValue(parent);
    }

    [ZenbeMex.XAttr.DisplayName]
    internal bool HasContainer()
    {
        // True when the span parent is a ParagraphBox, because GetSpanParent only returns that
        // type.
        return GetSpanParent() != null;
    }

    internal bool HasLayoutOwner()
    {
        return GetOwner() != null;
    }

    [ZenbeMex.XAttr.DisplayName]
    internal LayoutEntity GetNext()
    {
        return (LayoutEntity)NextLink();
    }

    internal LayoutEntity GetNextLinked()
    {
        // Without stored overrides this follows the tree link; once overrides exist, the stored
        // value wins even when it is null.
        if (!HasLinkedSiblings())
            return GetNext();
        return extraData.GetTertiaryValue();
    }

    internal void SetNext(LayoutEntity next)
    {
        EnsureExtraData();
        // Seeds both overrides from the current tree links first, so setting only the next entity
        // does not leave the previous one reading as null.
        StoreNeighbours();
        extraData.SetTertiaryValue(next);
    }

    [ZenbeMex.XAttr.DisplayName]
    internal LayoutEntity GetPrev()
    {
        return (LayoutEntity)PreviousLink();
    }

    internal LayoutEntity GetPrevLinked()
    {
        if (!HasLinkedSiblings())
            return GetPrev();
        return extraData.GetSecondaryValue();
    }

    internal void SetPrev(LayoutEntity previous)
    {
        EnsureExtraData();
        // Same seeding as SetNext, so the untouched direction keeps its tree neighbour.
        StoreNeighbours();
        extraData.SetSecondaryValue(previous);
    }

    internal bool HasLinkedSiblings()
    {
        // Overrides count as present when either one is non-null, so setting both to null switches
        // back to the tree links.
        return HasExtraData() && (extraData.GetSecondaryValue() != null || extraData.GetTertiaryValue() != null);
    }

    internal void ClearLinks()
    {
        // After this call HasLinkedSiblings is false, and the linked getters fall back to GetPrev
        // and GetNext.
        if (!HasExtraData())
            return;
        extraData.SetSecondaryValue(null);
        extraData.SetTertiaryValue(null);
    }

    internal override LayoutNode2 GetLine()
    {
        // The container is cast through object to LayoutNode2, so a container of another type
        // makes this cast throw.
        return (LayoutNode2)(object)GetContainer();
    }

    internal override void SetSpanParent(CellClone parent)
    {
        // A null parent is replaced by the owner of the current span parent, so the entity moves
        // up one level instead of losing its parent.
        base.SetSpanParent(parent == null && base.GetSpanParent() != null ? base.GetSpanParent().GetOwner() : parent);
    }

    internal override CellClone GetSpanParent()
    {
        return GetBlockOwner();
    }

    internal override void SetBlockParent(BlockParent parent)
    {
        // Goes straight to the base setter, so a null here clears the parent without the
        // substitution done in SetSpanParent.
        base.SetSpanParent((CellClone)parent);
    }

    [ZenbeMex.XAttr.DisplayName]
    internal ParagraphBox GetBlockOwner()
    {
        // Returns null when the span parent is not a ParagraphBox.
        return base.GetSpanParent() as ParagraphBox;
    }

    [ZenbeMex.XAttr.DisplayName]
    internal LayoutEntity GetFirstChild()
    {
        return (LayoutEntity)NextSibling();
    }

    internal LayoutEntity GetFirstSibling()
    {
        // With link overrides this gives the linked previous entity on the same line, otherwise
        // the tree's first child.
        if (HasLinkedSiblings())
            return PreviousSibling2();
        return GetFirstChild();
    }

    [ZenbeMex.XAttr.DisplayName]
    internal LayoutEntity GetLastChild()
    {
        return (LayoutEntity)PreviousSibling();
    }

    internal LayoutEntity GetLastSibling()
    {
        // With link overrides this gives the linked next entity on the same line, otherwise the
        // tree's last child.
        if (HasLinkedSiblings())
            return NextSibling3();
        return GetLastChild();
    }

    [ZenbeMex.XAttr.DisplayName]
    internal BaselineShift Document()
    {
        return document;
    }

    internal void SetDocument(BaselineShift value)
    {
        // A reference comparison, so setting the same object again sends no notification.
        if ((object)value == document)
            return;
        document = value;
        // A new document can change formatting, so the container is marked for content and layout
        // changes.
        if (GetContainer() != null)
            GetContainer().SetFlag(ChangeFlags.Content | ChangeFlags.Layout);
    }

    /// <summary>Gets settings for this Span.</summary>
    internal DocumentSettings GetSettings()
    {
        if (!HasExtraData())
            return null;
        return extraData.GetLine();
    }

    internal void SetSettings(DocumentSettings settings)
    {
        // Always creates extraData before comparing, even when the settings are unchanged.
        EnsureExtraData();
        if ((object)settings == extraData.GetLine())
            return;
        extraData.SetLine(settings);
    }

    [ZenbeMex.XAttr.DisplayName]
    internal LayoutEntity GetAltParent()
    {
        if (!HasExtraData())
            return null;
        return extraData.GetTextValue();
    }

    internal void SetAltParent(LayoutEntity parent)
    {
        // Always creates extraData, even for a null parent.
        EnsureExtraData();
        extraData.SetTextValue(parent);
    }

    protected void ReplaceNode()
    {
        // Clears the cached width, since this entity takes over its previous sibling. GetOwner()
        // and GetPrev() must both be non-null.
        ContentWidth = int.MinValue;
        // Works on a clone so the owner's own enumerator position is not moved; the previous
        // entity is removed from the tree at that clone.
        TreeEnumerator enumerator = GetOwner().GetTreeEnumerator().Clone();
        enumerator.SetCurrent(GetPrev());
        enumerator.RemoveCurrent();
        enumerator.MovePrevious();
        // These role transfers read GetPrev before the relinking at the end, which changes what
        // GetPrev returns.
        SetBorderEnd(GetPrev().IsBorderEnd());
        if (GetPrev().IsStartMarker())
            GetPrev().GetLine().SetFirstEntity(this);
        if (GetPrev().EndsStory())
            GetPrev().GetBlockOwner().SetLastSpan(this);
        // The previous entity loses its container and both parents, then the link chain skips it
        // so this entity points to the one before it.
        PreviousLink().SetContainer((CellItem)null);
        PreviousLink().SetSpanParent((CellClone)null);
        PreviousLink().SetBlockParent((BlockParent)null);
        SetPreviousLink(PreviousLink().PreviousLink());
        PreviousLink().SetNextLink(this);
    }

    protected bool CanMergeWith(CharType charType, bool compareDigits)
    {
        // Merging is refused as soon as any rule fails; every later check assumes GetPrev() is not
        // null.
        if (IsStartMarker())
            return false;
        if (GetFontKind() != CharType.Neutral && GetFontKind() != charType)
            return false;
        if (IsFrozen())
            return false;
        if (GetPrev().EntityKind != EntityKind)
            return false;
        if ((object)GetPrev() is FieldNode5)
            return false;
        if ((object)GetPrev() is FootnoteElement2)
            return false;
        if ((object)GetPrev() is IndexedValue)
            return false;
        if (GetFontKind() != GetPrev().GetFontKind())
            return false;
        if (IsFlagged() != GetPrev().IsFlagged())
            return false;
        if ((object)Document() != GetPrev().Document() && !Document().Equals(GetPrev().Document()))
            return false;
        if (HasExtraSpacing() || GetPrev().HasExtraSpacing())
            return false;
        if (GetPrev().IsFrozen() != IsFrozen())
            return false;
        // Combined text longer than 16382 characters is refused.
        if (Text != null && GetPrev().Text != null && GetPrev().Text.Length + Text.Length > 16382)
            return false;
        // Written as a subtraction so the check cannot overflow: ContentWidth int.MaxValue - 10
        // and previous width 20 give 10 < 20, which refuses the merge.
        if (int.MaxValue - ContentWidth < GetPrev().ContentWidth)
            return false;
        TextRun4 run = (object)this as TextRun4;
        if (run != null)
        {
            // Runs with nonzero spacing, or table-cell runs whose first character is a
            // non-starter, are never merged, neither this one nor the previous one.
            if (run.GetSpacing() != 0 || run.IsTableCell() && CharRules.IsNonStarter(run.Text[0]))
                return false;
        }
        run = (object)GetPrev() as TextRun4;
        if (run != null)
        {
            if (run.GetSpacing() != 0 || run.IsTableCell() && CharRules.IsNonStarter(run.Text[0]))
                return false;
        }
        // A role mismatch blocks merging only when one side is a table cell or table row.
        if (GetPhase() != GetPrev().GetPhase())
        {
            if (IsTableCell() || GetPrev().IsTableCell() || IsTableRow() || GetPrev().IsTableRow())
                return false;
        }
        // Keep-together is only taken into account when the container is paginated.
        if (GetContainer().IsPaginated())
        {
            if (KeepTogether() || GetPrev().KeepTogether())
                return false;
        }
        if (IsCompact != GetPrev().IsCompact)
            return false;
        // For this kind both texts must agree on whether their first character is a digit, when
        // compareDigits is set, and on whether it is a null character.
        if (EntityKind == 9217)
        {
            if (compareDigits && CharClassifier.IsDigit(Text[0]) != CharClassifier.IsDigit(GetPrev().Text[0]))
                return false;
            bool isNull = Text[0] == '\0';
            bool isPrevNull = GetPrev().Text[0] == '\0';
            if (isNull != isPrevNull)
                return false;
        }
        if (HasCustomFormat() != GetPrev().HasCustomFormat())
            return false;
        if (KeepWithNext() != GetPrev().KeepWithNext())
            return false;
        return true;
    }

    internal int GetEndOffset()
    {
        // Left() of the entity shifted right by its start border spacing.
        return Left() + GetLeadingSpacing();
    }

    internal int GetEdgeSpacing(int charNo)
    {
        int spacing = 0;
        // With CharCount 1, or 0, character 0 gets both leading and trailing spacing, since charNo
        // >= CharCount - 1 then holds.
        if (charNo == 0)
            spacing += GetLeadingSpacing();
        if (charNo >= CharCount - 1)
            spacing += GetTrailingSpacing();
        return spacing;
    }

    internal int GetLeadingSpacing()
    {
        return GetBorderSpacing(IsBorderStart());
    }

    internal int GetTrailingSpacing()
    {
        return GetBorderSpacing(IsBorderEnd());
    }

    private int GetBorderSpacing(bool hasBorder)
    {
        // Spacing is the document border width, but only when the given border flag is set and the
        // entity is not collapsed.
        if (!hasBorder || IsCollapsed())
            return 0;
        return Document().GetBorder().GetWidth();
    }

    internal virtual int BottomOffset
    {
        get
        {
            int offset = 0;
            // Non-measurable entities use an offset of zero. Otherwise an Exactly line spacing
            // rule uses the baseline offset, and any other rule uses the line metrics.
            if (IsMeasurable())
                offset = GetLine().GetParagraph().GetFormat().GetLineSpacingRule() == LineSpacingRule.Exactly ? LineMetrics.GetBaselineOffset(this) : GetLine().GetMetrics().GetVerticalOffset(this);
            // Rotation only matters when the line's container is a text box whose frame format is
            // rotated.
            bool isRotatedTextBox = GetLine().GetContainer() != null && GetLine().GetContainer().Kind() == LayoutElementKinds.TextBox && ((TextBoxFrame)(object)GetLine().GetContainer()).GetParent().GetFrameFormat().IsRotated();
            int shift = Document() == null ? 0 : Document().GetVerticalShift(isRotatedTextBox);
            // For example, baseline 100, shift 5 and offset 20 give 85.
            return GetLine().GetBaseline() + shift - offset;
        }
    }

    internal int GetFontSpacing()
    {
        // Only kinds that CharWidths reports as having border spacing get the border width.
        if (!CharWidths.HasBorderSpacing(EntityKind))
            return 0;
        return Document().GetBorder().GetWidth();
    }

    [ZenbeMex.XAttr.DisplayName]
    internal bool IsBorderStart()
    {
        return TestFlag(4);
    }

    internal void SetBorderStart(bool value)
    {
        SetFlag(4, value);
    }

    [ZenbeMex.XAttr.DisplayName]
    internal bool IsBorderEnd()
    {
        return TestFlag(8);
    }

    internal void SetBorderEnd(bool value)
    {
        SetFlag(8, value);
    }

    [ZenbeMex.XAttr.DisplayName]
    internal bool IsEmptyContainer()
    {
        // && binds tighter than ||, so this is true when a container exists and the line is empty,
        // or when bit 16 is set.
        return GetContainer() != null && GetLine().IsEmpty() || TestFlag(16);
    }

    internal void SetEmptyContainer(bool value)
    {
        SetFlag(16, value);
    }

    internal bool IsPageStart()
    {
        return TestFlag(32);
    }

    internal void SetPageStart(bool value)
    {
        SetFlag(32, value);
    }

    internal FieldMarker FindFieldOfType(bool startFromParent, FieldType[] fieldTypes)
    {
        // Walks up the parent chain, starting at the parent or at this entity, and returns the
        // nearest FieldMarker whose type is listed. An empty array matches any field.
        for (LayoutEntity entity = startFromParent ? GetParent() : this; entity != null; entity = entity.GetParent())
        {
            FieldMarker field = (object)entity as FieldMarker;
            if (field != null)
            {
                if (fieldTypes.Length == 0 || Array.IndexOf(fieldTypes, field.GetFieldType()) >= 0)
                    return field;
            }
        }
        return null;
    }

    [ZenbeMex.XAttr.DisplayName]
    internal bool IsTableCell()
    {
        return GetPhase() == CellRole.Cell;
    }

    internal bool IsLeadingTableCell()
    {
        // Needs a body that reports leading and a Cell role.
        return GetBody().IsLeading() && IsTableCell();
    }

    internal bool HasCompatibilityFlag()
    {
        return Document().GetFormatting().HasCompatibilityFlag();
    }

    internal bool IsTableRow()
    {
        return GetPhase() == CellRole.Row;
    }

    internal virtual bool HasDoubleStart
    {
        get
        {
            return false;
        }
    }

    internal virtual bool HasDoubleEnd
    {
        get
        {
            return false;
        }
    }

    internal virtual bool IsFloating
    {
        get
        {
            return false;
        }
    }

    internal virtual bool IsSuppressed
    {
        get
        {
            return false;
        }
    }

    public IVersionable GetPreviousNode()
    {
        return previousNode;
    }

    public void SetPreviousNode(IVersionable node)
    {
        previousNode = node;
    }

    public IVersionable GetNextNode()
    {
        return nextNode;
    }

    public void SetNextNode(IVersionable node)
    {
        nextNode = node;
    }

    public int GetOrder()
    {
        return order;
    }

    public void SetOrder(int value)
    {
        order = value;
    }

    public long GetSequence()
    {
        return sequence;
    }

    public void SetSequence(long value)
    {
        sequence = value;
    }

    public bool HasDefaultOrder()
    {
        // int.MinValue is the unset order, matching the field's initial value.
        return GetOrder() == int.MinValue;
    }

    public void ResetOrder()
    {
        SetOrder(int.MinValue);
    }

    private void ResetParagraphWidths()
    {
        // Only paragraph boxes whose span parent's span parent is a cell have their cached widths
        // reset.
        if (GetSpanParent() != null && GetSpanParent().GetSpanParent().ElementType() == NodeKind9.Cell)
            GetBlockOwner().ResetCachedWidths();
    }

    private bool HasExtraSpacing()
    {
        return GetExtraSpacing() != 0;
    }

    protected bool TestFlag(ushort flag)
    {
        // All bits of the mask must be set, not just one.
        return (flags & flag) == flag;
    }

    protected void SetFlag(ushort flag, bool value)
    {
        if (value)
        {
            flags |= flag;
            return;
        }
        // The cast is needed because ~ on a ushort gives an int.
        flags = (ushort)(~flag & flags);
    }

    [ZenbeMex.XAttr.DisplayName]
    private LayoutFlags GetLayoutFlags()
    {
        // Reads the three bits under mask 448, shifted down by 6.
        return (LayoutFlags)ReadBits(448, 6);
    }

    private void SetLayoutFlags(LayoutFlags layoutFlags)
    {
        WriteBits(448, 6, (int)layoutFlags);
    }

    protected int ReadBits(int mask, int shift)
    {
        return (flags & mask) >> shift;
    }

    protected void WriteBits(int mask, int shift, int value)
    {
        int kept = flags & ~mask;
        // The shifted value is masked, so bits beyond the field are dropped; WriteBits(448, 6, 5)
        // stores 5 << 6 = 320.
        int added = value << shift & mask;
        flags = (ushort)(kept | added);
    }

    protected void EnsureExtraData()
    {
        if (!HasExtraData())
            extraData = new ShapeAttributes(this);
    }

    [ZenbeMex.XAttr.DisplayName]
    public bool HasExtraData()
    {
        return extraData != null;
    }

    internal bool MatchesFilter(EntityFilter filter)
    {
        // Tests the first visible entity after the last child, then the first visible entity
        // before the first child.
        if (MatchesKindFilter(NodeNavigator2.NextVisible(GetLastChild()), filter))
            return true;
        return MatchesKindFilter(NodeNavigator2.PreviousVisible(GetFirstChild()), filter);
    }

    internal static bool MatchesKindFilter(LayoutEntity entity, EntityFilter filter)
    {
        // Filter flags are checked in order and the first match returns true; a null entity
        // matches nothing.
        if (entity == null)
            return false;
        if ((filter & EntityFilter.InlineShape) != 0 && entity.EntityKind == 10754)
            return true;
        if ((filter & EntityFilter.TableCell) != 0 && entity.IsTableCell())
            return true;
        if ((filter & EntityFilter.DisplayElement) != 0 && entity.EntityKind == 25604)
            return true;
        if ((filter & EntityFilter.Footnote) != 0 && (object)entity is FootnoteElement2)
            return true;
        if ((filter & EntityFilter.Hidden) != 0 && entity.IsHiddenByDisplay())
            return true;
        return (filter & EntityFilter.Comment) != 0 && entity.EntityKind == 12803;
    }

    internal bool IsInSpecialBlock()
    {
        return HasSpecialAncestor() || HasSpecialPrevious();
    }

    internal bool HasSpecialAncestor()
    {
        // Walks forward over visible entities while they are container kinds, and stops at the
        // first entity that is not one.
        for (LayoutEntity entity = NodeNavigator2.NextVisible(GetNext()); entity != null; entity = NodeNavigator2.NextVisible(entity.GetNext()))
        {
            if (entity.EntityKind == 9747)
                return true;
            if (entity.EntityKind == 9238)
                return true;
            if (!entity.IsContainerKind())
                break;
        }
        return false;
    }

    internal bool HasSpecialPrevious()
    {
        // Same walk as HasSpecialAncestor, but backward from the previous entity.
        for (LayoutEntity entity = NodeNavigator2.PreviousVisible(GetPrev(), null); entity != null; entity = NodeNavigator2.PreviousVisible(entity.GetPrev(), null))
        {
            if (entity.EntityKind == 9747)
                return true;
            if (entity.EntityKind == 9238)
                return true;
            if (!entity.IsContainerKind())
                break;
        }
        return false;
    }

    internal bool IsRevisionVisible()
    {
        // Visible means inserted but not also marked deleted.
        return Document().GetFormatting().GetRevisionInfo().IsInserted() && !Document().GetFormatting().GetRevisionInfo().IsDeleted();
    }

    internal bool IsBlockKindAllowed()
    {
        // Only the listed kinds are allowed. The inline kind is allowed unless its revision is
        // visible, and kind 10769 is allowed unless it sits in a form text input field.
        switch (EntityKind)
        {
            case 10754:
                return !IsRevisionVisible();
            case 10768:
            case 10770:
            case 10782:
            case 10783:
                return true;
            case 10769:
                return !IsTextInputField();
            default:
                return false;
        }
    }

    internal bool IsContainerKind()
    {
        // Same as IsBlockKindAllowed but excluding kind 10783.
        return EntityKind != 10783 && IsBlockKindAllowed();
    }

    internal bool IsVisibleBlock()
    {
        // Needs an anchored entity, which the base never is, whose font kind is not neutral.
        return IsAnchored() && !(GetFontKind() == CharType.Neutral);
    }

    internal virtual bool IsAnchored()
    {
        return false;
    }

    internal bool IsFieldKind()
    {
        // True for field kinds known to CharWidths or for anchored entities.
        return CharWidths.IsFieldKind(EntityKind) || IsAnchored();
    }

    private bool IsTextInputField()
    {
        // Only the nearest enclosing field is checked, unlike FindFieldOfType, which skips fields
        // of other types.
        FieldMarker field = GetEnclosingField();
        return field != null && field.GetFieldType() == FieldType.FieldFormTextInput;
    }

    internal FieldMarker GetEnclosingField()
    {
        for (LayoutEntity entity = GetParent(); entity != null; entity = entity.GetParent())
        {
            FieldMarker field = (object)entity as FieldMarker;
            if (field != null)
                return field;
        }
        return null;
    }

    internal bool IsRevisionHighlighted()
    {
        BalloonState balloons = GetRevisionContext().GetBalloonState();
        bool showOriginalInBalloons = balloons.IsShowingBalloons() && balloons.IsOriginal();
        bool showFinalInBalloons = balloons.IsShowingBalloons() && !balloons.IsOriginal();
        bool formatAndDeleteInline = balloons.GetShowInBalloons() == ShowInBalloons.FormatAndDelete && !balloons.IsShowingBalloons() && Document().IsInsertedRevision();
        // The non-short-circuit & and | evaluate every term. Inserted or moved-to text is
        // highlighted when balloons show the final version, deleted or moved-from text when they
        // show the original, and inserted text when format and delete balloons are chosen but not
        // shown.
        return ((Document().IsInsertedRevision() || Document().IsMovedToRevision()) & showFinalInBalloons || (Document().IsDeletedRevision() || Document().IsMovedFromRevision()) & showOriginalInBalloons) | formatAndDeleteInline;
    }

    private void StoreNeighbours()
    {
        // Stores the current tree neighbours only when no overrides exist yet, so existing
        // overrides are never overwritten here.
        if (!HasLinkedSiblings())
        {
            extraData.SetSecondaryValue(GetPrev());
            extraData.SetTertiaryValue(GetNext());
        }
    }

    internal virtual bool HasLineAlignment
    {
        get
        {
            return false;
        }
    }

    internal TextShaper GetLayoutOptions()
    {
        // Without a line or line alignment the shared default shaper is returned instead of the
        // paragraph's own.
        if (GetLine() == null || !HasLineAlignment)
            return StylisticSetMap.GetDefault();
        return GetLine().GetParagraph().GetTextShaper();
    }
}
