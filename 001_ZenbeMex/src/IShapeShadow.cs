/// <summary>
/// Shadow contract: Clear; get and set pairs for style, color and blur; and a visibility check that
/// has no setter.
/// </summary>
internal interface IShapeShadow
{
    void Clear();

    ZenbeMex.Drawing.ShadowType Style();

    void SetStyle(ZenbeMex.Drawing.ShadowType style);

    bool IsVisible();

    System.Drawing.Color Color();

    void SetColor(System.Drawing.Color color);

    double Blur();

    void SetBlur(double blur);
}
