/// <summary>
/// Item kind whose kind value is always 37.
/// </summary>
internal sealed class ScaleDescriptor3 : ItemKindBase {
    [System.Runtime.CompilerServices.SpecialName]
    internal override double GetKindValue() {
        return 37d;
    }
}
