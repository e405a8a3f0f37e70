/*
 * A logarithmic chart converter built on cUD with two parameters; it passes the negated second
 * parameter to GUD and both parameters to DUD.
 */
using System;
using ZenbeMex.Drawing.Charts;

namespace ZenbeMex;

internal sealed class EUD : cUD
{
    public EUD(TUL convertingContext) : base(MUL.Logarithmic, convertingContext, 2)
    {
    }

    protected override void cUDiFd(ReadOnlySpan<float> parameters)
    {
        var temp = new GUD(m());
        var temp1 = new DUD(m());
        temp.NUDiFd(-parameters[1]);
        temp1.d(parameters[0], parameters[1]);
    }
}
