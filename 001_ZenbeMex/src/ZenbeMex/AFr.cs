/*
 * Sealed pFr subclass that only passes its two constructors' arguments to the base.
 */
namespace ZenbeMex
{
    internal sealed class AFr : pFr
    {
        internal AFr(NCX d) : base(d)
        {
        }

        public AFr(mF3 d, WC9 v) : base(d, v)
        {
        }
    }
}
