/*
 * Turns a style value into a rotation angle or a start or end flag, set once in the constructor.
 * Stretch values are matched by reference: aubx and auby set a flag, while aubu, aubv and aubw
 * give -90, 0 and 90 degrees; any other stretch value leaves all three fields at their defaults.
 */
using Aspose.Css.Model.Type;

internal sealed class RotationValueInfo : StyleValueBase
{
    private readonly CssMeasure rotation;
    private bool startFlag;
    private bool endFlag;

    private RotationValueInfo(ValueCodeBase value)
        : base(value)
    {
        // Non-stretch values are cast through object to ColorData, which throws
        // InvalidCastException for any other runtime type, and are then converted by
        // CssLength.Create.
        if (this.IsStretchValue())
        {
            if (object.ReferenceEquals(CssValues.CssValueSet.aubx, value))
            {
                this.startFlag = true;
                return;
            }
            if (object.ReferenceEquals(CssValues.CssValueSet.auby, value))
            {
                this.endFlag = true;
                return;
            }
            if (object.ReferenceEquals(CssValues.CssValueSet.aubu, value))
            {
                this.rotation = new CssMeasure(-90f, CssUnitType.Deg);
                return;
            }
            if (object.ReferenceEquals(CssValues.CssValueSet.aubv, value))
            {
                this.rotation = new CssMeasure(0f, CssUnitType.Deg);
                return;
            }
            if (object.ReferenceEquals(CssValues.CssValueSet.aubw, value))
            {
                this.rotation = new CssMeasure(90f, CssUnitType.Deg);
                return;
            }
        }
        else
            this.rotation = CssLength.Create((ColorData)(object)value);
    }

    internal static RotationValueInfo Create(ValueCodeBase value) => new RotationValueInfo(value);

    public CssMeasure GetRotation() => this.rotation;

    public bool IsStartFlagSet() => this.startFlag;

    public bool IsEndFlagSet() => this.endFlag;
}
