/// <summary>
/// Fixes the minimum height of the FivePointPadding base at 5.
/// </summary>
internal sealed class FixedCodeEntry
    : FivePointPadding {
    [global::System.Runtime.CompilerServices.SpecialName]
    protected override int GetMinHeight() {
        return 5;
    }
}
