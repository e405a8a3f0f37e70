/*
 * Scores how alike two strings are by edit distance, with a set gap penalty for insertions and
 * deletions and a Measurement that prices substitutions. ComputeDistance fills a
 * dynamic-programming table over the two strings. ComputeSimilarity divides that distance by a
 * worst-case cost derived from the longer length and the cost settings, and subtracts the ratio
 * from 1.
 */
using System;

internal sealed class LevenshteinComparer : ComparerBase
{
    private readonly double costFactor;
    private Measurement substitutionCosts;
    private double gapPenalty;

    /// <summary>
    /// Defaults are a gap penalty of 2 and LevenshteinCosts for substitutions.
    /// </summary>
    public LevenshteinComparer() : this(2d, new LevenshteinCosts())
    {
    }

    public LevenshteinComparer(Measurement costs) : this(2d, costs)
    {
    }

    public LevenshteinComparer(double gapPenalty) : this(gapPenalty, new LevenshteinCosts())
    {
    }

    public LevenshteinComparer(double gapPenalty, Measurement costs)
    {
        // Used only by ComputeCost.
        costFactor = 0.00018420000560581684;
        SetGapPenalty(gapPenalty);
        SetSubstitutionCosts(costs);
    }

    /// <summary>
    /// Returns 0 when either string is null. Otherwise the longer length is scaled by the larger of
    /// the substitution total and the gap penalty to give the worst cost, and by the smaller of the
    /// substitution average and the gap penalty to give the best cost.
    /// </summary>
    public override double ComputeSimilarity(string first, string second)
    {
        if (first == null || second == null)
        {
            return 0d;
        }

        double distance = ComputeDistance(first, second);
        double maxCost = Math.Max(first.Length, second.Length);
        double minCost = maxCost;

        // For lengths 3 and 5, gap penalty 2, substitution total 1 and average 0.5: maxCost = 5*2
        // = 10 and minCost = 5*0.5 = 2.5, so a distance of 4 gives 1 - 4/10 = 0.6.
        if (GetSubstitutionCosts().GetTotal() > GetGapPenalty())
        {
            maxCost *= GetSubstitutionCosts().GetTotal();
        }
        else
        {
            maxCost *= GetGapPenalty();
        }

        if (GetSubstitutionCosts().GetAverage() < GetGapPenalty())
        {
            minCost *= GetSubstitutionCosts().GetAverage();
        }
        else
        {
            minCost *= GetGapPenalty();
        }

        // A negative best cost shifts both the distance and the worst cost up by its size: minCost
        // -2, maxCost 10 and distance 3 become 12 and 5, giving 1 - 5/12.
        if (minCost < 0d)
        {
            maxCost -= minCost;
            distance -= minCost;
        }

        // Happens when both strings are empty or the chosen multiplier is zero; such pairs count
        // as fully similar.
        if (maxCost == 0d)
        {
            return 1d;
        }
        return 1d - distance / maxCost;
    }

    /// <summary>
    /// Estimates the work as the product of the two lengths times a fixed factor, tracking the size
    /// of ComputeDistance's table; null input gives 0.
    /// </summary>
    public override double ComputeCost(string first, string second)
    {
        if (first != null && second != null)
        {
            double firstLength = first.Length;
            double secondLength = second.Length;
            return firstLength * secondLength * costFactor;
        }
        return 0d;
    }

    /// <summary>
    /// Null input gives 0, and an empty string gives the other string's length without applying the
    /// gap penalty.
    /// </summary>
    public override double ComputeDistance(string first, string second)
    {
        if (first == null || second == null)
        {
            return 0d;
        }

        int firstLength = first.Length;
        int secondLength = second.Length;
        if (firstLength == 0)
        {
            return secondLength;
        }
        if (secondLength == 0)
        {
            return firstLength;
        }

        double[][] distances = new double[firstLength + 1][];
        for (int row = 0; row < firstLength + 1; row++)
        {
            distances[row] = new double[secondLength + 1];
        }
        // The first column and the first row hold plain index counts.
        for (int row = 0; row <= firstLength; row++)
        {
            distances[row][0] = row;
        }
        for (int column = 0; column <= secondLength; column++)
        {
            distances[0][column] = column;
        }

        for (int row = 1; row <= firstLength; row++)
        {
            for (int column = 1; column <= secondLength; column++)
            {
                // The cell takes the cheapest of deleting, inserting or substituting the
                // characters at row-1 and column-1.
                double substitution = GetSubstitutionCosts().Calculate(first, row - 1, second, column - 1);
                distances[row][column] = MinMaxHelper.Minimum(
                    distances[row - 1][column] + GetGapPenalty(),
                    distances[row][column - 1] + GetGapPenalty(),
                    distances[row - 1][column - 1] + substitution);
            }
        }

        return distances[firstLength][secondLength];
    }

    public Measurement GetSubstitutionCosts()
    {
        return substitutionCosts;
    }

    public void SetSubstitutionCosts(Measurement costs)
    {
        substitutionCosts = costs;
    }

    public double GetGapPenalty()
    {
        return gapPenalty;
    }

    public void SetGapPenalty(double penalty)
    {
        gapPenalty = penalty;
    }

    public override string GetName()
    {
        return StringTable.GetString(1246201458);
    }

    public override string GetDescription()
    {
        return StringTable.GetString(1246201339);
    }
}
