/// <summary>
/// Mutable layout state. Alignment and maximum length are fixed at construction, while the indents,
/// tab count, spacing, used length and run list can be set and are cleared by Reset.
/// GetRemainingLength reports the space left against the maximum.
/// </summary>
[Label]
internal sealed class TextLayoutState {
    /// <summary>
    /// Set only in the constructor, and Reset keeps it.
    /// </summary>
    private int maxLength;
    private System.Collections.Generic.List<TextRenderParams> runs;
    private int firstIndex;
    private int firstOffset;
    private int leftIndent;
    private int rightIndent;
    private int firstLineIndent;
    private int hangingIndent;
    private int usedLength;
    private int tabCount;
    private int spacing;
    /// <summary>
    /// The setter is private, so only the constructor assigns alignment; Reset leaves it and
    /// firstIndex alone.
    /// </summary>
    private SelneNo.StringAlignment alignment;

    internal TextLayoutState(int firstIndex, SelneNo.StringAlignment alignment, int maxLength) {
        SetFirstIndex(firstIndex);
        SetAlignment(alignment);
        // Starts with an empty list, so GetRuns returns null only if SetRuns is given null.
        SetRuns(new System.Collections.Generic.List<TextRenderParams>());
        this.maxLength = maxLength;
    }

    internal System.Collections.Generic.List<TextRenderParams> GetRuns() {
        return runs;
    }

    internal void SetRuns(System.Collections.Generic.List<TextRenderParams> value) {
        runs = value;
    }

    internal int GetFirstIndex() {
        return firstIndex;
    }

    internal void SetFirstIndex(int value) {
        firstIndex = value;
    }

    internal int GetFirstOffset() {
        return firstOffset;
    }

    internal void SetFirstOffset(int value) {
        firstOffset = value;
    }

    internal int GetLeftIndent() {
        return leftIndent;
    }

    internal void SetLeftIndent(int value) {
        leftIndent = value;
    }

    internal int GetRightIndent() {
        return rightIndent;
    }

    internal void SetRightIndent(int value) {
        rightIndent = value;
    }

    internal int GetFirstLineIndent() {
        return firstLineIndent;
    }

    internal void SetFirstLineIndent(int value) {
        firstLineIndent = value;
    }

    internal int GetHangingIndent() {
        return hangingIndent;
    }

    internal void SetHangingIndent(int value) {
        hangingIndent = value;
    }

    internal int GetUsedLength() {
        return usedLength;
    }

    internal void SetUsedLength(int value) {
        usedLength = value;
    }

    internal int GetTabCount() {
        return tabCount;
    }

    internal void SetTabCount(int value) {
        tabCount = value;
    }

    internal int GetSpacing() {
        return spacing;
    }

    internal void SetSpacing(int value) {
        spacing = value;
    }

    internal SelneNo.StringAlignment GetAlignment() {
        return alignment;
    }

    private void SetAlignment(SelneNo.StringAlignment value) {
        alignment = value;
    }

    internal int GetRemainingLength() {
        // Not clamped: a maximum of 80 with 30 used gives 50, and usage beyond the maximum gives a
        // negative result.
        return maxLength - GetUsedLength();
    }

    /// <summary>
    /// Zeroes every counter and indent but keeps firstIndex, alignment and maxLength.
    /// </summary>
    internal void Reset() {
        SetSpacing(0);
        SetRightIndent(0);
        SetLeftIndent(0);
        SetHangingIndent(0);
        SetUsedLength(0);
        SetFirstLineIndent(0);
        SetFirstOffset(0);
        SetTabCount(0);
        // A new list replaces the old one, so a list obtained earlier from GetRuns keeps its runs.
        SetRuns(new System.Collections.Generic.List<TextRenderParams>());
    }
}
