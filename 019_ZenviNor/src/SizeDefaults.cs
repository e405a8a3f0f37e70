/// <summary>
/// Supplies 243 as the default value for this item kind.
/// </summary>
internal sealed class SizeDefaults : ItemKindBase {
    internal override double GetDefaultValue() {
        return 243d;
    }
}
