/*
 * A sealed NUD subclass, built with MUL.Width, that forwards each float given to NUDiFd to
 * this.m().I().Q.
 */
namespace ZenbeMex.Drawing.Drawing
{
    internal sealed class GUD : NUD
    {
        public GUD(TUL apos) : base(MUL.Width, apos)
        {

        }

        internal override void NUDiFd(float apos)
        {
            this.m().I().Q(apos);
        }
    }
}
