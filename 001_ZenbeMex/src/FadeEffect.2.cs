/// <summary>
/// A color effect that scales its dxny value by 255, passes it through MathUtil.adym, and builds a
/// ColorValue from that and the input color. vwg.eqwq replaces the value with 1 minus itself, and
/// aajl makes a fresh instance.
/// </summary>
internal sealed class FadeEffect : shc, vwg
{
    [System.Runtime.CompilerServices.SpecialName]
    public override ColorKind aajk()
    {
        return ColorKind.ageu;
    }

    protected override shc aajl()
    {
        return new FadeEffect();
    }

    public override ColorValue aajm(ColorValue color)
    {
        return new ColorValue(MathUtil.adym(255.0D * this.dxny()), color);
    }

    void vwg.eqwq()
    {
        this.dxnx(1.0D - this.dxny());
    }

    public override void aajm(string name, ElementVisitor visitor)
    {
        double value = ValueParser.bjrh(dxny());
        dxnx(StringTable.cgza(1247260469), name, value, visitor);
    }
}
