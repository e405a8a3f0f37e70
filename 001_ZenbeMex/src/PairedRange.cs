/// <summary>
/// Immutable holder for two start/end pairs, two anchor values and an index. The constructor takes
/// each pair as a two-element array and copies its elements into separate fields. The anchors and
/// index are stored unchecked, so the anchors may be null.
/// </summary>
internal sealed class PairedRange {
    protected readonly BigNumber FirstStart;
    protected readonly BigNumber FirstEnd;
    protected readonly BigNumber SecondStart;
    protected readonly BigNumber SecondEnd;
    protected readonly BigNumber FirstAnchor;
    protected readonly BigNumber SecondAnchor;
    protected readonly int Index;
    public PairedRange(BigNumber[] first, BigNumber[] second, BigNumber firstAnchor, BigNumber secondAnchor, int index) {
        ValidatePair(first, StringTable2.Lookup(-2077774501));
        ValidatePair(second, StringTable2.Lookup(-2077774510));
        FirstStart = first[0];
        FirstEnd = first[1];
        SecondStart = second[0];
        SecondEnd = second[1];
        FirstAnchor = firstAnchor;
        SecondAnchor = secondAnchor;
        Index = index;
    }
    /// <summary>
    /// Rejects a null array, a length other than two or a null element with an ArgumentException
    /// carrying the argument name; the first pair is validated before the second.
    /// </summary>
    private static void ValidatePair(BigNumber[] pair, string paramName) {
        if (pair == null || pair.Length != 2 || pair[0] == null || pair[1] == null) {
            throw new System.ArgumentException(StringTable2.Lookup(-2077774519), paramName);
        }
    }
    public BigNumber GetFirstStart() {
        return FirstStart;
    }
    public BigNumber GetFirstEnd() {
        return FirstEnd;
    }
    public BigNumber GetSecondStart() {
        return SecondStart;
    }
    public BigNumber GetSecondEnd() {
        return SecondEnd;
    }
    public BigNumber GetFirstAnchor() {
        return FirstAnchor;
    }
    public BigNumber GetSecondAnchor() {
        return SecondAnchor;
    }
    public int GetIndex() {
        return Index;
    }
}
