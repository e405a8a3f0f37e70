/// <summary>
/// Holds an integer start and end and converts them to and from text through DateConverter3:
/// ToRangeString formats the pair, and ParseRange replaces both with the values parsed from a
/// string.
/// </summary>
internal sealed class RangeBounds
{
    private int start;
    private int end;
    public int RangeStart()
    {
        return start;
    }

    public void RangeStart(int a)
    {
        start = a;
    }

    public int RangeEnd()
    {
        return end;
    }

    public void RangeEnd(int a)
    {
        end = a;
    }

    public string ToRangeString()
    {
        return DateConverter3.FormatRange(start, end);
    }

    public void ParseRange(string a)
    {
        int first = 0;
        int last = 0;
        DateConverter3.ParseRange(a, out first, out last);
        start = first;
        end = last;
    }
}
