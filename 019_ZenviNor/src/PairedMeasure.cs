/// <summary>
/// Holds two doubles that are set once in the constructor and only read afterwards.
/// </summary>
internal sealed class PairedMeasure : ObjectItem
{
    private double val1;
    private double val2;

    public PairedMeasure(double val1, double val2)
    {
        this.val1 = val1;
        this.val2 = val2;
    }

    public double GetFirstValue() => this.val1;

    public double GetSecondValue() => this.val2;
}
