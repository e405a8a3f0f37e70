/*
 * Holds index helpers for ItemGeometry. One picks where and in which direction to walk a list. Two
 * nested filters keep an item when the list returned by its wis() contains the stored Index.
 */
using System;

internal sealed class ItemSelection
{
    /// <summary>
    /// Any direction other than Evbera walks backwards; for example, a count of 5 gives start 4 and
    /// step -1.
    /// </summary>
    private static Pair2<int, int> GetStartAndStep(Direction2 direction, int count)
    {
        int start, step;
        switch (direction)
        {
            case Direction2.Evbera:
                {
                    //FORWARD
                    start = 0;
                    step = 1;
                    break;
                }

            //BACKWARD
            default:
                {
                    // With a count of 0 this gives start -1, which lies outside the valid range
                    // 0..count-1.
                    start = count - 1;
                    step = -1;
                    break;
                }
        }
        return new Pair2<int, int>(start, step);
    }

    private sealed class IndexFilter
    {
        public int Index;

        internal bool MatchesIndex(ItemGeometry item)
        {
            return item.wis().Contains(Index);
        }
    }

    private sealed class ValueFilter
    {
        public int Index;

        public ItemPredicate<ItemGeometry, bool> Predicate;

        /// <summary>
        /// Makes the same containment test as IndexFilter.MatchesIndex; Predicate is not read here.
        /// </summary>
        internal bool MatchesBits(ItemGeometry item)
        {
            return item.wis().Contains(Index);
        }
    }
}
