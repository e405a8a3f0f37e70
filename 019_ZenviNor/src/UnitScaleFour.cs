/// <summary>
/// Two ItemKindBase kinds that differ only in their default value: UnitScaleFour gives 4 and
/// UnitScale1643 gives 1643.
/// </summary>
internal sealed class UnitScaleFour
    : ItemKindBase {
    [global::System.Runtime.CompilerServices.SpecialName]
    internal override double GetDefaultValue() {
        return 4d;
    }
}

internal sealed class UnitScale1643
    : ItemKindBase {
    [global::System.Runtime.CompilerServices.SpecialName]
    internal override double GetDefaultValue() {
        return 1643d;
    }
}
