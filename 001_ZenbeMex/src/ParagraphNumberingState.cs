/// <summary>
/// Works out how a paragraph's list label and trailing character should be marked for revisions. It
/// keeps one LevelState for the original numbering and one for the revised numbering. The
/// constructor fills both states and then computes every mark at once, so the getters only read
/// stored marks. preferRevised picks which state is primary; showRevisions decides whether the
/// secondary state can show anything.
/// </summary>
internal sealed class ParagraphNumberingState {
    private readonly ParagraphNumberingState.LevelState originalState;

    private readonly ParagraphNumberingState.LevelState revisedState;

    private readonly ZenbeMex.Paragraph paragraph;

    /// <summary>
    /// When true, the revised state is primary and the original state is secondary. When false, the
    /// roles are reversed.
    /// </summary>
    private readonly bool preferRevised;

    private readonly bool showRevisions;

    public ParagraphNumberingState(ZenbeMex.Paragraph para, bool useRevised, bool markRevisions) {
        paragraph = para;
        preferRevised = useRevised;
        showRevisions = markRevisions;
        originalState = new ParagraphNumberingState.LevelState(para, false);
        revisedState = new ParagraphNumberingState.LevelState(para, true);
        this.ComputeMarks();
    }

    /// <summary>
    /// Marks are decided in priority order: inserted paragraph, then deleted paragraph, then
    /// changed numbering, then the plain case. The first matching case sets all four marks and
    /// returns. A part missing from a state, such as no label or no trailing character, always gets
    /// None.
    /// </summary>
    private void ComputeMarks() {
        if (showRevisions && paragraph.IsInsertRevision) {
            originalState.labelMark = RevisionMark.None;
            originalState.trailingMark = RevisionMark.None;
            revisedState.labelMark = revisedState.hasLabel ? RevisionMark.Inserted : RevisionMark.None;
            revisedState.trailingMark = revisedState.hasTrailingChar ? RevisionMark.Inserted : RevisionMark.None;
            return;
        }
        if (showRevisions && paragraph.IsDeleteRevision) {
            originalState.labelMark = originalState.hasLabel ? RevisionMark.Deleted : RevisionMark.None;
            originalState.trailingMark = originalState.hasTrailingChar ? RevisionMark.Deleted : RevisionMark.None;
            revisedState.labelMark = RevisionMark.None;
            revisedState.trailingMark = RevisionMark.None;
            return;
        }
        // When numbering changed and the revised form is preferred, the original trailing
        // character is kept as Normal beside the inserted revised one. Otherwise the original
        // trailing character is hidden with None.
        if (showRevisions && HasNumberingChanged(paragraph)) {
            if (preferRevised) {
                originalState.labelMark = originalState.hasLabel ? RevisionMark.Deleted : RevisionMark.None;
                originalState.trailingMark = originalState.hasTrailingChar ? RevisionMark.Normal : RevisionMark.None;
                revisedState.labelMark = revisedState.hasLabel ? RevisionMark.Inserted : RevisionMark.None;
                revisedState.trailingMark = revisedState.hasTrailingChar ? RevisionMark.Inserted : RevisionMark.None;
                return;
            }
            originalState.labelMark = originalState.hasLabel ? RevisionMark.Deleted : RevisionMark.None;
            originalState.trailingMark = RevisionMark.None;
            revisedState.labelMark = revisedState.hasLabel ? RevisionMark.Inserted : RevisionMark.None;
            revisedState.trailingMark = revisedState.hasTrailingChar ? RevisionMark.Inserted : RevisionMark.None;
            return;
        }
        // With no revision to show, only the primary state shows anything, and its parts are
        // marked Normal. The secondary state is cleared to None so nothing is drawn twice.
        GetPrimaryState().labelMark = GetPrimaryState().hasLabel ? RevisionMark.Normal : RevisionMark.None;
        GetPrimaryState().trailingMark = GetPrimaryState().hasTrailingChar ? RevisionMark.Normal : RevisionMark.None;
        GetSecondaryState().labelMark = RevisionMark.None;
        GetSecondaryState().trailingMark = RevisionMark.None;
    }

    /// <summary>
    /// Numbering counts as changed in four cases: neither side is a list item, only one side is,
    /// the picture-bullet kind or id differs, or the label texts differ ordinally. In the last case
    /// at least one of the two label texts must pass IsValid. Two invalid texts count as unchanged.
    /// </summary>
    private static bool HasNumberingChanged(ZenbeMex.Paragraph para) {
        if (!para.IsOriginalListItem() && !para.IsRevisedListItem()) {
            return true;
        }
        if (para.IsOriginalListItem() != para.IsRevisedListItem()) {
            return true;
        }
        ZenbeMex.Lists.ListLabel label = para.ListLabel;
        string originalText = label.GetOriginalLabelString();
        string revisedText = label.GetRevisedLabelString();
        ZenbeMex.Lists.ListLevel originalLevel = para.GetListLevel(false);
        ZenbeMex.Lists.ListLevel revisedLevel = para.GetListLevel(true);
        if (originalLevel.IsPictureBullet() != revisedLevel.IsPictureBullet()) {
            return true;
        }
        if (originalLevel.IsPictureBullet() && originalLevel.GetPictureBulletId() != revisedLevel.GetPictureBulletId()) {
            return true;
        }
        return (StringHelper.IsValid(originalText) || StringHelper.IsValid(revisedText)) && !string.Equals(originalText, revisedText, System.StringComparison.Ordinal);
    }

    internal RevisionMark GetLeadingMark() {
        return originalState.labelMark;
    }

    internal RevisionMark GetTrailingMark() {
        return revisedState.labelMark;
    }

    /// <summary>
    /// The primary trailing mark wins whenever it is set. The secondary mark is used only when
    /// revisions are shown.
    /// </summary>
    internal RevisionMark GetSuffixMark() {
        if (GetPrimaryState().trailingMark != RevisionMark.None) {
            return GetPrimaryState().trailingMark;
        }
        if (!showRevisions) {
            return RevisionMark.None;
        }
        return GetSecondaryState().trailingMark;
    }

    internal ZenbeMex.Lists.ListTrailingCharacter GetTrailingCharacter() {
        // Takes the primary state unless its trailing mark is None, in which case it falls back to
        // the secondary state. This is the same order GetSuffixMark uses.
        ParagraphNumberingState.LevelState state = GetPrimaryState().trailingMark == RevisionMark.None ? GetSecondaryState() : GetPrimaryState();
        if (state.trailingMark == RevisionMark.None) {
            return ZenbeMex.Lists.ListTrailingCharacter.Nothing;
        }
        // A first custom tab stop on the paragraph overrides the list level's own trailing
        // character.
        ZenbeMex.TabStopCollection tabStops = paragraph.GetProperty(ParagraphPropertyId.TabStops).AsTabStopCollection();
        if (tabStops != null) {
            ZenbeMex.TabStop tab = tabStops.GetFirstCustomTab();
            if (tab != null) {
                return tab.GetTrailingCharacter();
            }
        }
        // isRevised selects the list level from the same side whose mark was chosen.
        return paragraph.GetListLevel(state.isRevised).TrailingCharacter;
    }

    internal ZenbeMex.Drawing.Shape GetLevelShape(bool revised) {
        ZenbeMex.Lists.ListLevel level = paragraph.GetListLevel(revised);
        if (!level.IsPictureBullet()) {
            return null;
        }
        return level.GetPictureBulletShape();
    }

    internal string[] GetLabelStrings(bool revised) {
        if (!revised) {
            return paragraph.ListLabel.GetOriginalLabelParts();
        }
        return paragraph.ListLabel.GetRevisedLabelParts();
    }

    private static bool IsListItem(ZenbeMex.Paragraph para, bool revised) {
        if (!revised) {
            return para.IsOriginalListItem();
        }
        return para.IsRevisedListItem();
    }

    private ParagraphNumberingState.LevelState GetPrimaryState() {
        if (!preferRevised) {
            return originalState;
        }
        return revisedState;
    }

    private ParagraphNumberingState.LevelState GetSecondaryState() {
        if (!preferRevised) {
            return revisedState;
        }
        return originalState;
    }

    /// <summary>
    /// Snapshot of one side of the numbering, either original or revised. It records whether that
    /// side has a label and a trailing character, together with the marks ComputeMarks assigns to
    /// them.
    /// </summary>
    private sealed class LevelState {
        internal readonly bool isRevised;

        internal readonly bool hasLabel;

        internal readonly bool hasTrailingChar;

        internal RevisionMark labelMark;

        internal RevisionMark trailingMark;

        internal LevelState(ZenbeMex.Paragraph para, bool revised) {
            isRevised = revised;
            // When this side is not a list item, hasLabel and hasTrailingChar stay false. Every
            // mark then resolves to None.
            if (ParagraphNumberingState.IsListItem(para, revised)) {
                ZenbeMex.Lists.ListLevel level = para.GetListLevel(revised);
                bool hasText = StringHelper.IsValid(revised ? para.ListLabel.GetRevisedLabelString() : para.ListLabel.GetOriginalLabelString());
                bool hasPicture = level.IsPictureBullet();
                // A label exists if its text passes IsValid or the level uses a picture bullet,
                // because either one is drawn.
                hasLabel = hasText | hasPicture;
                hasTrailingChar = level.TrailingCharacter != ZenbeMex.Lists.ListTrailingCharacter.Nothing;
            }
        }
    }
}
