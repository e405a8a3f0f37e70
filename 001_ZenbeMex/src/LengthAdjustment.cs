/// <summary>
/// Passes 1 to the base constructor. ablv runs evpw, converts the first evpt() entry with evps and
/// hands the resulting float to the subclass's ApplyLength.
/// </summary>
internal abstract class LengthAdjustment : OperationBase2
{
    protected LengthAdjustment(LayoutType context, OperationContext parser) : base(context, parser, 1)
    {
    }

    internal abstract void ApplyLength(float value);

    internal override void ablv()
    {
        this.evpw();
        this.ApplyLength(OperationBase2.evps(this.evpt()[0]));
    }
}
