/// <summary>
/// Holds two ArgbColor values and one BorderSet. Each constructor sets its leading arguments
/// through the setters and leaves the remaining fields at their default values. The getters and
/// setters read and replace the fields directly.
/// </summary>
internal sealed class ReferenceTriple
{
    private ArgbColor first;
    private ArgbColor second;
    private BorderSet third;

    public ReferenceTriple()
    {
    }

    public ReferenceTriple(ArgbColor first, ArgbColor second, BorderSet third)
    {
        SetFirst(first);
        SetSecond(second);
        SetThird(third);
    }

    public ReferenceTriple(ArgbColor first, ArgbColor second)
    {
        SetFirst(first);
        SetSecond(second);
    }

    public ReferenceTriple(ArgbColor first)
    {
        SetFirst(first);
    }

    public ArgbColor GetFirst()
    {
        return first;
    }

    public void SetFirst(ArgbColor value)
    {
        first = value;
    }

    public ArgbColor GetSecond()
    {
        return second;
    }

    public void SetSecond(ArgbColor value)
    {
        second = value;
    }

    public BorderSet GetThird()
    {
        return third;
    }

    public void SetThird(BorderSet value)
    {
        third = value;
    }
}
