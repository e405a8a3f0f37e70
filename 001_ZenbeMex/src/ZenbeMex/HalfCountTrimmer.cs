/*
 * Stateless trimmer, shared through Instance, that raises the decode level by half the value count
 * and reports odd counts.
 */
namespace ZenbeMex
{
    internal sealed class HalfCountTrimmer : ListCapacityTrimmer
    {
        public HalfCountTrimmer()
        {
        }
        public static readonly ZenbeMex.HalfCountTrimmer Instance = new ZenbeMex.HalfCountTrimmer();
        public sealed override void AddHalfCount(DecodeState state, System.Collections.Generic.IList<BigNumber> values)
        {
            // Uses integer division: 5 values raise the level by 2.
            state.SetLevel(state.GetLevel() + values.Count/2);
        }
        protected sealed override bool ExceedsLimit(int count)
        {
            return count%2 == 1;
        }
    }
}
