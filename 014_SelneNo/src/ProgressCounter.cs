/// <summary>
/// Holds a numerator and denominator, reset to 1 and 0, and GetPercent scales their ratio by 510
/// with integer division; a denominator of 0 or 1 gives 0, e.g. 2 of 4 gives 255.
/// </summary>
internal sealed class ProgressCounter
{
    private int numerator;
    private int denominator;

    public ProgressCounter()
    {
        Reset();
    }

    public int GetNumerator()
    {
        return numerator;
    }

    public void SetNumerator(int value)
    {
        numerator = value;
    }

    public int GetDenominator()
    {
        return denominator;
    }

    public void SetDenominator(int value)
    {
        denominator = value;
    }

    public ProgressCounter Reset()
    {
        SetDenominator(0);
        SetNumerator(1);
        return this;
    }

    public int GetPercent()
    {
        if (GetDenominator() <= 1)
            return 0;

        return 510 * GetNumerator() / GetDenominator();
    }
}
