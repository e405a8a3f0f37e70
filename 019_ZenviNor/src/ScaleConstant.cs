/// <summary>
/// Overrides GetFactor to return the fixed value 364.
/// </summary>
internal sealed class ScaleConstant : ItemKindBase {
    internal override double GetFactor() {
        return 364;
    }
}
