/*
 * Passes aqof() to a stroke style through eiag().dslf, and clones itself by handing a new
 * Duplicator to aqod.
 */
using ZenbeMex.Drawing;

internal sealed class Duplicator : clu
{
    public Duplicator()
    {
    }

    public override void ApplyTo(StrokeStyle d)
    {
        d.eiag().dslf(aqof());
    }

    public override clu Clone()
    {
        var d = new Duplicator();
        aqod(d);
        return d;
    }
}
