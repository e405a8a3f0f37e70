/// <summary>
/// Holds six doubles set once by the constructor, with no setters, and returns each through its
/// matching accessor. The constructor assigns by parameter name, so the fields' declaration order
/// (first, third, fifth, second, fourth, sixth) has no effect on which value each accessor returns.
/// </summary>
internal sealed class SixValueBounds : BoundsBase
{
    private double first;
    private double third;
    private double fifth;
    private double second;
    private double fourth;
    private double sixth;

    public SixValueBounds(double first, double second, double third, double fourth, double fifth, double sixth)
    {
        this.first = first;
        this.second = second;
        this.third = third;
        this.fourth = fourth;
        this.fifth = fifth;
        this.sixth = sixth;
    }

    public double First()
    {
        return first;
    }

    public double Second()
    {
        return second;
    }

    public double Third() { return third; }
    public double Fourth() { return fourth; }
    public double Fifth() { return fifth; }
    public double Sixth() { return sixth; }
}
