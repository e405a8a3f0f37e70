/// <summary>
/// Item kind whose GetValue always returns the constant 11.
/// </summary>
internal sealed class TextSettings : ItemKindBase {
    internal override double GetValue() {
        return 11d;
    }
};
