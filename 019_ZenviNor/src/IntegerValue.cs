/// <summary>
/// Integer token whose start and end go to the base range; it reports the Integer token kind and
/// prints its value with int's default ToString.
/// </summary>
internal sealed class IntegerValue : IndexRange2
{
    private readonly int value;
    public IntegerValue(int value, int start, int end) : base(start, end)
    {
        this.value = value;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override StepTokenKind CreateHandle()
    {
        return StepTokenKind.Integer;
    }
    public int GetValue()
    {
        return value;
    }
    public override string ToString()
    {
        return GetValue().ToString();
    }
}
