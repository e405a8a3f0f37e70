/*
 * Setting keyed by MUL.TextEffects that sets a ZUt value on m().I() from a float code given to
 * NUDiFd. The code 0 selects None, 1 selects Font and 2 selects Scaling. Any other value throws
 * ArgumentException.
 */
namespace ZenbeMex
{
    internal sealed class TextEffectSetting : NUD
    {
        public TextEffectSetting(TUL owner)
            : base(MUL.TextEffects, owner)
        {
        }

        internal override void NUDiFd(float d)
        {
            YUL target = m().I();

            switch (d)
            {
                case 0F:
                    target.W(ZUt.None);
                    break;
                case 1F:
                    target.W(ZUt.Font);
                    break;
                case 2F:
                    target.W(ZUt.Scaling);
                    break;
                default:
                    throw new System.ArgumentException(string.Format(YFP.O(-745719581), d));
            }
        }
    }
}
