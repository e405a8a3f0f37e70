/*
 * Chart property created with MUL value 2 whose float setter forwards the value to m().I().w.
 */
namespace ZenbeMex.Charts
{
    internal sealed class ChartFloatProperty : NUD
    {
        public ChartFloatProperty(TUL owner) : base((MUL)2, owner) { }

        internal override void NUDiFd(float value)
        {
            m().I().w(value);
        }
    }
}
