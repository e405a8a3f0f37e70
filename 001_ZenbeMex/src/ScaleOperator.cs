/// <summary>
/// Scales one colour component. It converts the colour to doj, multiplies atso by dxny(), rebuilds
/// the colour from atsn, the scaled value and atsp, and keeps azgy unchanged.
/// </summary>
internal sealed class ScaleOperator : shc {
    public ScaleOperator() {
    }

    public override ColorValue Transform(ColorValue color) {
        doj hsl = new doj(color);
        double scaled = hsl.atso() * this.dxny();
        return new ColorValue(color.azgy(), doj.atsl(hsl.atsn(), scaled, hsl.atsp()));
    }

    public override ColorKind Kind() => ColorKind.SatMod;

    protected override shc CreateInstance() => new ScaleOperator();

    public override void Report(string name, ElementVisitor visitor) => shc.dxnx(StringTable.cgza(1247260114), name, this.dxny(), visitor);
}
