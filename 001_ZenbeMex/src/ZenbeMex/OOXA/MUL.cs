/*
 * A Float-kind member of an AUL owner that forwards each float value to m().I().i.
 */
namespace ZenbeMex.OOXA;

internal sealed class MUL : pUD
{
    public MUL(AUL owner) : base(sUL.Float, owner)
    {
    }

    internal override void pUDiFd(float value)
    {
        m().I().i(value);
    }
}
