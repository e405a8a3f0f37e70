/// <summary>
/// Stores a start and an end that may each be null, plus an inclusive flag, all fixed by the
/// constructor because the setters are private. Nothing checks that start comes before end.
/// </summary>
internal sealed class NullableRange
{
    private int? start;
    private int? end;
    private bool inclusive;

    public NullableRange(int? x, int? y, bool isInclusive)
    {
        SetStart(x);
        SetEnd(y);
        SetInclusive(isInclusive);
    }

    public int? Start()
    {
        return this.start;
    }

    private void SetStart(int? value)
    {
        this.start = value;
    }

    public int? End()
    {
        return this.end;
    }

    private void SetEnd(int? value)
    {
        this.end = value;
    }

    public bool Inclusive()
    {
        return this.inclusive;
    }

    private void SetInclusive(bool value)
    {
        this.inclusive = value;
    }
}
