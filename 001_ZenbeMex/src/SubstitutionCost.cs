/// <summary>
/// Unit cost model for comparing characters: a pair of equal characters costs 0, any other pair
/// costs 1, and a null string on either side costs 0. All results therefore lie between MinCost and
/// MaxCost.
/// </summary>
internal sealed class SubstitutionCost : ICostModel {
    public SubstitutionCost() {
    }
    public override double Cost(string source, int sourceIndex, string target, int targetIndex) {
        if (source != null && target != null) {
            // The indices are not checked, so an index outside either string throws
            // IndexOutOfRangeException.
            if (source[sourceIndex] == target[targetIndex]) {
                return 0d;
            }
            return 1d;
        }
        // Null on either side gives 0, the same cost as a match.
        return 0d;
    }
    public override double MaxCost() {
        return 1d;
    }
    public override double MinCost() {
        return 0d;
    }
    public override string Name() {
        return StringTable2.Lookup(-2077843414);
    }
}
