/*
 * Takes a percentage, for example -50, and passes its absolute fraction, 0.5, to m().I().L().
 */
using System;

internal sealed class PercentScaleHandler : NUD
{
    public PercentScaleHandler(TUL target) : base((MUL)8,target)
    {
    }

    internal override void NUDiFd(float value)
    {
        m().I().L(Math.Abs(value/100));
    }
}
