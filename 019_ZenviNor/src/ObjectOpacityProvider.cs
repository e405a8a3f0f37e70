/// <summary>
/// Overrides one inherited double-returning member to always return the constant 275.
/// </summary>
internal sealed class ObjectOpacityProvider : ItemKindBase {
    [System.Runtime.CompilerServices.SpecialName]
    internal override double __n0eedc3885a238fdf3f77b451() {
        return 275d;
    }
}
