internal sealed partial class BackgroundSettings : StyleBase
{
    /// <summary>
    /// Only passes the registry to the constructor.
    /// </summary>
    internal static BackgroundSettings Create(ComponentRegistry registry) => new BackgroundSettings(registry);

    /// <summary>
    /// The color comes straight from dpqu. The other three getters take the raw value from dpqs and
    /// parse it into a typed wrapper.
    /// </summary>
    public Color2 GetBackgroundColor() => dpqu(CssProperty.BackgroundColor);

    public ValueExpression GetBackgroundImage() => ValueExpression.Create(dpqs(CssProperty.BackgroundImage));

    public KeyPair GetBackgroundPosition() => KeyPair.Create(dpqs(CssProperty.BackgroundPosition));

    public OperandPair GetBackgroundSize() => OperandPair.Create(dpqs(CssProperty.BackgroundSize));
}
