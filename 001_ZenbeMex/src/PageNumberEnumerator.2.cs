using System.Collections.Generic;
using ZenbeMex.Saving;

/// <summary>
/// Provides an enumerator methods for page ranges.
/// </summary>
internal sealed class PageNumberEnumerator : IntEnumeratorBase, IEnumerator<int>
{
    private readonly Picks pick;
    private readonly PageRange[] ranges;

    private int index = -1;
    // Current index in interval.
    private int position = -1;

    /// <summary>
    /// Ranges are normalized against the last page up front, so enumeration only needs start and
    /// end.
    /// </summary>
    internal PageNumberEnumerator(Picks pick, PageRange[] ranges, int endPage)
    {
        this.pick = pick;
        this.ranges = new PageRange[ranges.Length];
        for (int i = 0; i < ranges.Length; i++)
            this.ranges[i] = ranges[i].Normalize(endPage);
    }

    /// <summary>
    /// Gets the page number of the current element in the enumeration.
    /// </summary>
    public override int Current
    {
        // Only valid after MoveNext has returned true. Before that the index is -1.
        get => ranges[index].GetStart() + position;
    }

    /// <summary>
    /// Sets the enumerator to its initial position, which is before the first element in the collection.
    /// </summary>
    public override void Reset()
    {
        index = -1;
        position = -1;
    }

    /// <summary>
    /// Advances the enumerator to the next element of the page range.
    /// </summary>
    public override bool MoveNext()
    {
        bool hasNext = Advance();
        // Odd and even modes keep advancing until a page of the wanted parity is found or the
        // ranges run out.
        switch (pick)
        {
            case Picks.All:
                break;
            case Picks.OddOnly:
                while (hasNext)
                {
                    if (IsOdd())
                        break;
                    hasNext = Advance();
                }

                break;
            case Picks.EvenOnly:
                while (hasNext)
                {
                    if (!IsOdd())
                        break;
                    hasNext = Advance();
                }
                break;
            default:
                throw new System.InvalidOperationException(StringTable2.Lookup(-2076674826));
        }
        return hasNext;
    }

    private bool IsOdd()
    {
        return (Current % 2) != 0;
    }

    /// <summary>
    /// Range ends are inclusive. A range from 3 to 5 gives 3, 4 and 5, then moves on to the next
    /// range at position 0.
    /// </summary>
    private bool Advance()
    {
        if (index < 0)
        {
            // With no ranges the enumeration is empty.
            if (ranges.Length == 0)
                return false;
            index = 0;
            position = 0;
            return true;
        }
        else
        {
            if (ranges[index].GetStart() + position < ranges[index].GetEnd())
            {
                ++position;
                return true;
            }
            else
            {
                if (index < ranges.Length - 1)
                {
                    index++;
                    position = 0;
                    return true;
                }
            }
        }
        return false;
    }
}
