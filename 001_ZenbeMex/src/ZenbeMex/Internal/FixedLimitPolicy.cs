/*
 * An ElementBase2 with fixed answers and no state: IsBreak always returns true and GetCount always
 * returns 8.
 */
namespace ZenbeMex.Internal
{
    internal sealed class FixedLimitPolicy : ElementBase2
    {
        public FixedLimitPolicy()
        {
        }
        [System.Runtime.CompilerServices.SpecialName]
        internal override bool IsBreak()
        {
            return true;
        }
        [System.Runtime.CompilerServices.SpecialName]
        internal override int GetCount()
        {
            return 8;
        }
    }
}
