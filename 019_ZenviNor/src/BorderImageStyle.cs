internal sealed partial class BorderImageStyle : StyleBase
{
    /// <summary>
    /// Passes the registry to the constructor and caches nothing, so each call returns a new
    /// instance.
    /// </summary>
    internal static BorderImageStyle Create(ComponentRegistry registry) {
        return new BorderImageStyle(registry);
    }
    /// <summary>
    /// Each accessor reads the raw value of one property through GetPropertyValue and wraps it with
    /// a different type's Create, building a new wrapper on every call.
    /// </summary>
    public QuadColorBorder BorderImageSlice() {
        return QuadColorBorder.Create(GetPropertyValue(CssProperty.BorderImageSlice));
    }
    public Quadrilateral2 BorderImageWidth() {
        return Quadrilateral2.Create(GetPropertyValue(CssProperty.BorderImageWidth));
    }
    public ValueExpression BorderImageSource() {
        return ValueExpression.Create(GetPropertyValue(CssProperty.BorderImageSource));
    }
    public NodePair BorderImageRepeat() {
        return NodePair.Create(GetPropertyValue(CssProperty.BorderImageRepeat));
    }
    public SlotSet BorderImageOutset() {
        return SlotSet.Create(GetPropertyValue(CssProperty.BorderImageOutset));
    }
}
