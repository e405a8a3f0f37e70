/// <summary>
/// Reads the five drop-initial properties from a computed style. Each getter looks up its property
/// value through the base class and wraps it in the matching typed value object, and the private
/// constructor leaves Create as the only way to build one.
/// </summary>
internal sealed class DropInitialProperties : StyleResolverBase {
    private DropInitialProperties(ComputedStyle style) : base(style) {
    }
    internal static DropInitialProperties Create(ComputedStyle style) {
        return new DropInitialProperties(style);
    }
    public EncodedValue GetDropValue() {
        return EncodedValue.Create(GetPropertyValue(CssProperty2.DropInitialValue));
    }
    public SingleStyleWrapper GetDropSize() {
        return SingleStyleWrapper.Create(GetPropertyValue(CssProperty2.DropInitialSize));
    }
    public BaselineStyle GetDropBeforeAlign() {
        return BaselineStyle.Create(GetPropertyValue(CssProperty2.DropInitialBeforeAlign));
    }
    public CssPropertyValue GetDropAfterAdjust() {
        return CssPropertyValue.Create(GetPropertyValue(CssProperty2.DropInitialAfterAdjust));
    }
    public DropInitialProperty GetDropBeforeAdjust() {
        return DropInitialProperty.Create(GetPropertyValue(CssProperty2.DropInitialBeforeAdjust));
    }
}
