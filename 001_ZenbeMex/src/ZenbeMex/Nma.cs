/*
 * Picks which of the candidates current, previous or next suits a kna line by measuring each
 * against the line's available extent from gla1RIJ. FillRatio is the leftover space over a Zma.g
 * scale, OverflowRatio is the excess over the caller's limit, and the candidates' e() flags decide
 * which thresholds apply.
 */
namespace ZenbeMex;

internal static class Nma
{
    /// <summary>
    /// A missing neighbour routes to a two-candidate helper; with neither neighbour, current is
    /// returned unchanged.
    /// </summary>
    internal static ena a(kna line, Fpa context, ena current, ena previous, ena next, int limit)
    {
        if (previous == null && next == null)
        {
            return current;
        }
        if (previous == null)
        {
            return ChooseWithoutPrevious(line, context, current, next);
        }
        if (next == null)
        {
            return ChooseWithoutNext(line, context, current, previous, limit);
        }
        double nextFill = FillRatio(line, context, next);
        double currentFill = FillRatio(line, context, current);
        double previousOverflow = OverflowRatio(line, context, previous, limit);
        // Example: with previous.e() true, a nextFill of 0.5 picks next; at 0.975 or more the
        // choice moves to the overflow comparisons below.
        if (previous.e() && nextFill < 0.975)
        {
            return next;
        }
        if (!previous.e())
        {
            // Here overflow and fill are compared directly: an overflow of 0.4 against a fill of
            // 0.3 picks next, while an overflow of 0.2 picks previous.
            if (!(previousOverflow > nextFill))
            {
                return previous;
            }
            return next;
        }
        if (previousOverflow > 1.0)
        {
            return current;
        }
        if (!(currentFill < previousOverflow))
        {
            return previous;
        }
        return current;
    }

    private static ena ChooseWithoutNext(kna line, Fpa context, ena current, ena previous, int limit)
    {
        double currentFill = FillRatio(line, context, current);
        double previousOverflow = OverflowRatio(line, context, previous, limit);
        // An overflow beyond the whole limit rules previous out.
        if (previousOverflow > 1.0)
        {
            return current;
        }
        if (!current.e() && previous.e())
        {
            if (!(currentFill <= 0.98))
            {
                return previous;
            }
            return current;
        }
        if (current.e() && !previous.e())
        {
            return previous;
        }
        if (!(currentFill < previousOverflow))
        {
            return previous;
        }
        return current;
    }

    private static ena ChooseWithoutPrevious(kna line, Fpa context, ena current, ena next)
    {
        double fill = FillRatio(line, context, next);
        // Next is taken only if it leaves under 97.5% of its scale free.
        if (!(fill < 0.975))
        {
            return current;
        }
        return next;
    }

    private static double FillRatio(kna line, Fpa context, ena candidate)
    {
        int available = line.gla1RIJ();
        int used = fna.S(line, candidate, context);
        int scale = Zma.g(line.na(), candidate.d().g());
        double ratio = (double)(available - used) / (double)scale;
        return ratio;
    }

    private static double OverflowRatio(kna line, Fpa context, ena candidate, int limit)
    {
        int available = line.gla1RIJ();
        int used = fna.S(line, candidate, context);
        double ratio = (double)(used - available) / (double)limit;
        return ratio;
    }
}
