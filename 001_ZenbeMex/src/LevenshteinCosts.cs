/// <summary>
/// Per-position character cost: Calculate gives 1 when x[i] and y[j] differ and 0 when they match
/// or either string is null. GetTotal, GetAverage and GetSummary return fixed values.
/// </summary>
internal sealed class LevenshteinCosts : Measurement
{
    public LevenshteinCosts()
    {
    }

    public override double Calculate(string x, int i, string y, int j)
    {
        if (x != null && y != null)
        {
            // Compares raw UTF-16 code units, so 'a' against 'A' costs 1. i and j must be valid
            // indexes into their strings.
            if ((int)x[i] == (int)y[j])
            {
                return 0d;
            }
            return 1d;
        }
        else
        {
            return 0d;
        }
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override double GetTotal()
    {
        return 1d;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override double GetAverage()
    {
        return 0d;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetSummary()
    {
        return StringTable.cgza(1246198375);
    }
}
