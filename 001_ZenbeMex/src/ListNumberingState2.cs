/*
 * Mutable per-list numbering record: position, bullet flag, level, start and item count, template,
 * two ListStyle2 values and a continuation flag, each behind a getter and, except the bullet flag,
 * a setter. The constructor sets the index, start index 1 and ListTemplate.BulletDefault; the
 * other reference fields stay null until set.
 */
using ZenbeMex.Lists;

internal sealed class ListNumberingState2 {
    /// <summary>
    /// Fixed at construction; no setter exists.
    /// </summary>
    private readonly bool isBulleted;
    private ListLevel level;
    private int currentIndex;
    private int startIndex;
    private ListStyle2 numberingState;
    private ListTemplate template;
    private int itemCount;
    private ListStyle2 restartState;
    private bool continuesPrevious;

    internal ListNumberingState2(int index, bool bulleted) {
        SetCurrentIndex(index);
        isBulleted = bulleted;

        SetStartIndex(1);
        SetTemplate(ListTemplate.BulletDefault);
    }

    internal bool IsBulleted() {
        return isBulleted;
    }

    internal ListLevel GetLevel() {
        return level;
    }

    internal void SetLevel(ListLevel value) {
        level = value;
    }

    internal int GetCurrentIndex() {
        return currentIndex;
    }

    internal void SetCurrentIndex(int value) {
        currentIndex = value;
    }

    internal int GetStartIndex() {
        return startIndex;
    }

    internal void SetStartIndex(int value) {
        startIndex = value;
    }

    /// <summary>
    /// Last number of the run, derived from start and count: start 3 with 4 items gives 3 + 4 - 1 =
    /// 6; with 0 items it gives start - 1, one below the start.
    /// </summary>
    internal int GetEndIndex() {
        return GetStartIndex() + GetItemCount() - 1;
    }

    internal ListStyle2 GetNumberingState() {
        return numberingState;
    }

    internal void SetNumberingState(ListStyle2 value) {
        numberingState = value;
    }

    internal ListTemplate GetTemplate() {
        return template;
    }

    internal void SetTemplate(ListTemplate value) {
        template = value;
    }

    internal int GetItemCount() {
        return itemCount;
    }

    internal void SetItemCount(int value) {
        itemCount = value;
    }

    internal ListStyle2 GetRestartState() {
        return restartState;
    }

    internal void SetRestartState(ListStyle2 value) {
        restartState = value;
    }

    internal bool GetContinuesPrevious() {
        return continuesPrevious;
    }

    internal void SetContinuesPrevious(bool value) {
        continuesPrevious = value;
    }
}
