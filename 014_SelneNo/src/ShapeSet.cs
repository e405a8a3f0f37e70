/// <summary>
/// Builds groups of ranges from flat coordinate lists and answers range queries over all of them.
/// Each inner array of firstBounds and secondBounds is read as pairs (a0, b0, a1, b1, ...), giving
/// a BoundedRange or a Segment2 per pair. IsInRange and Normalize scan firstGroups before
/// secondGroups, in list order, and the first member whose IsInRange accepts the value decides the
/// result.
/// </summary>
internal sealed class ShapeSet : IRangeMapper, IRangeSet {
    private ShapeList[] firstGroups;
    private ShapeList[] secondGroups;
    public ShapeSet(double[][] firstBounds, double[][] secondBounds) {
        firstGroups = new ShapeList[firstBounds.Length];
        secondGroups = new ShapeList[secondBounds.Length];
        for (int i = 0; i < firstBounds.Length; i++) {
            firstGroups[i] = new ShapeList();
            // The j < Length - 1 bound skips an unpaired last element, so [0, 5, 8] yields only
            // the range (0, 5).
            for (int j = 0; j < firstBounds[i].Length - 1; j += 2) {
                firstGroups[i].Add(new BoundedRange(firstBounds[i][j], firstBounds[i][j + 1]));
            }
        }
        for (int i = 0; i < secondBounds.Length; i++) {
            secondGroups[i] = new ShapeList();
            for (int j = 0; j < secondBounds[i].Length - 1; j += 2) {
                secondGroups[i].Add(new Segment2(secondBounds[i][j], secondBounds[i][j + 1]));
            }
        }
    }
    public ShapeList[] GetFirstGroups() {
        return firstGroups;
    }
    public ShapeList[] GetSecondGroups() {
        return secondGroups;
    }
    public bool IsInRange(double value) {
        foreach (ShapeList group in firstGroups) {
            foreach (BoundedRange range in group) {
                if (range.IsInRange(value)) {
                    return true;
                }
            }
        }
        foreach (ShapeList group in secondGroups) {
            foreach (BoundedRange range in group) {
                if (range.IsInRange(value)) {
                    return true;
                }
            }
        }
        return false;
    }
    /// <summary>
    /// Hands the value to the first accepting range; a value that no range accepts is returned
    /// unchanged.
    /// </summary>
    public double Normalize(double value) {
        foreach (ShapeList group in firstGroups) {
            foreach (BoundedRange range in group) {
                if (range.IsInRange(value)) {
                    return range.Normalize(value);
                }
            }
        }
        foreach (ShapeList group in secondGroups) {
            foreach (BoundedRange range in group) {
                if (range.IsInRange(value)) {
                    return range.Normalize(value);
                }
            }
        }
        return value;
    }
}
