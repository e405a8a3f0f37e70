/// <summary>
/// Searches for the middle snake in the Myers diff. For each edit distance from 0 up to half of
/// ecof, rounded up, it tries the forward path and then the reverse path. When one succeeds, it
/// extends the span backward over matching elements and returns it offset by the range starts;
/// otherwise it returns null.
/// </summary>
internal sealed class DiffEngine : MyersDiffEngine
{
    private DiffEngine(DiffSequence first, DiffSequence second) : base(first, second)
    {
    }

    internal static void Diff(DiffSequence first, DiffSequence second)
    {
        var engine = new DiffEngine(first, second);
        engine.Run();
    }

    protected override SpanMetrics FindMiddleSnake(int firstStart, int firstEnd, int secondStart, int secondEnd)
    {
        int num = WrapIndex(1);
        ecoj[num] = 0;
        ecok[num] = 0;
        // The limit is ecof/2 rounded up; for example, ecof 7 gives 3 + 1 = 4, so the loop runs i
        // = 0 through 4.
        for (int limit = (ecof / 2) + (ecof % 2), i = 0; i <= limit; i++)
        {
            if (TryForwardPath(i))
            {
                while (ecol > 0 && ecop > 0 && ElementsMatch(ecol - 1, ecop - 1))
                {
                    ecol--;
                    ecop--;
                }
                return new SpanMetrics(firstStart + ecol, secondStart + ecop, firstStart + ecom, secondStart + ecoq);
            }
            if (TryReversePath(i))
            {
                // For example, econ 5, ecop 3 and ecog 1 give num2 = -1, so ecoq = ecom + 1.
                int num2 = -(econ - ecop - ecog);
                ecoq = ecom - num2;
                ecol = ecom;
                ecop = ecoq;
                while (ecol > 0 && ecop > 0 && ElementsMatch(ecol - 1, ecop - 1))
                {
                    ecol--;
                    ecop--;
                }
                return new SpanMetrics(firstStart + ecol, secondStart + ecop, firstStart + ecom, secondStart + ecoq);
            }
        }
        return null;
    }
}
