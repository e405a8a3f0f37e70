/// <summary>
/// Reports a constant unit scale of 1.0 for this type matcher.
/// </summary>
class UnitScaleProvider : TypeMatcher {
    [System.Runtime.CompilerServices.SpecialName]
    internal override double GetUnitScale() {
        return 1.0;
    }
}
