/*
 * Computes a weighted edit distance between two strings with a dynamic-programming table.
 * Insertions and deletions cost a fixed gap cost, and substitutions come from a pluggable cost
 * model. GetRatio turns that distance into a similarity where 1 means identical, by dividing it by
 * the worst possible cost for the longer string. GetAverage is a separate estimate taken from the
 * two lengths alone. Null input gives 0 from all three scoring methods.
 */
using System;

internal sealed class EditDistanceMetric : StringMetric
{
    private readonly double averageFactor;
    private ICostModel costModel;
    private double gapCost;

    /// <summary>
    /// With no arguments, the gap cost is 2 and the cost model is a SubstitutionCost.
    /// </summary>
    public EditDistanceMetric() : this(2d, new SubstitutionCost())
    {
    }

    public EditDistanceMetric(ICostModel costModel) : this(2d, costModel)
    {
    }

    public EditDistanceMetric(double gapCost) : this(gapCost, new SubstitutionCost())
    {
    }

    public EditDistanceMetric(double gapCost, ICostModel costModel)
    {
        // GetAverage scales the product of the two lengths by this fixed factor.
        averageFactor = 0.00018420000560581684;
        SetGapCost(gapCost);
        SetCostModel(costModel);
    }

    public override double GetRatio(string first, string second)
    {
        if (first == null || second == null)
            return 0d;

        double distance = GetTotal(first, second);
        // The bound starts as the longer length. For example, lengths 3 and 5 with a maximum model
        // cost of 1 and a gap cost of 2 give 5 * 2 = 10.
        double upperBound = Math.Max(first.Length, second.Length);
        double lowerBound = upperBound;

        double maxCost = GetCostModel().MaxCost();
        upperBound *= maxCost > GetGapCost() ? maxCost : GetGapCost();

        double minCost = GetCostModel().MinCost();
        lowerBound *= minCost < GetGapCost() ? minCost : GetGapCost();

        // A negative lower bound shifts both the distance and the upper bound up by its magnitude,
        // so the ratio is still measured from zero.
        if (lowerBound < 0d)
        {
            upperBound -= lowerBound;
            distance -= lowerBound;
        }

        // Two empty strings, or all-zero costs, give a zero bound; they count as fully similar
        // instead of dividing by zero.
        if (upperBound == 0d)
            return 1d;

        return 1d - distance / upperBound;
    }

    public override double GetAverage(string first, string second)
    {
        if (first == null || second == null)
            return 0d;

        double firstLength = first.Length;
        double secondLength = second.Length;
        return firstLength * secondLength * averageFactor;
    }

    public override double GetTotal(string first, string second)
    {
        if (first == null || second == null)
            return 0d;

        int rows = first.Length;
        int columns = second.Length;
        // An empty side returns the other string's length directly, without applying the gap cost.
        if (rows == 0)
            return columns;
        if (columns == 0)
            return rows;

        double[][] distances = new double[rows + 1][];
        for (int row = 0; row <= rows; row++)
            distances[row] = new double[columns + 1];

        // The borders are seeded with plain indices; only interior cells add the gap cost.
        for (int row = 0; row <= rows; row++)
            distances[row][0] = row;

        for (int column = 0; column <= columns; column++)
            distances[0][column] = column;

        for (int row = 1; row <= rows; row++)
        {
            for (int column = 1; column <= columns; column++)
            {
                double substitution = GetCostModel().Cost(first, row - 1, second, column - 1);
                // Each cell takes the cheapest of three steps: deleting from first, inserting from
                // second, or substituting the current pair. For example, 'ab' against 'ab' with a
                // model that costs 0 for equal characters follows the diagonal and ends at 0.
                distances[row][column] = MathHelpers.Min(
                    distances[row - 1][column] + GetGapCost(),
                    distances[row][column - 1] + GetGapCost(),
                    distances[row - 1][column - 1] + substitution);
            }
        }

        return distances[rows][columns];
    }

    public ICostModel GetCostModel()
    {
        return costModel;
    }

    public void SetCostModel(ICostModel value)
    {
        costModel = value;
    }

    public double GetGapCost()
    {
        return gapCost;
    }

    public void SetGapCost(double value)
    {
        gapCost = value;
    }

    public override string GetDefaultRatio
    {
        get { return StringTable2.Lookup(-2077840379); }
    }

    public override string GetDefaultAverage
    {
        get { return StringTable2.Lookup(-2077840242); }
    }
}
