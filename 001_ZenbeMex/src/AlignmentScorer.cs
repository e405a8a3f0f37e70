/*
 * Scores how well two strings align locally with a dynamic-programming matrix. Each cell keeps the
 * largest of zero, a gap step from above or the left minus the gap penalty, or the diagonal plus
 * the cost model's score from baem(first, i, second, j). GetTotal returns the highest cell seen.
 * GetRatio divides that total by a ceiling built from the shorter length. GetAverage gives an
 * estimate that grows with the product of both lengths.
 */
using System;

internal sealed class AlignmentScorer : StringMetric
{
    private ICostModel scorer;
    private double gapPenalty;
    /// <summary>
    /// Defaults are a gap penalty of 0.5 and a new lkj cost model; the other constructors supply
    /// whichever of the two is missing.
    /// </summary>
    public AlignmentScorer()
        : this(0.5, new lkj())
    {
    }

    public AlignmentScorer(ICostModel scorer)
        : this(0.5, scorer)
    {
    }

    public AlignmentScorer(double gapPenalty)
        : this(gapPenalty, new lkj())
    {
    }

    public AlignmentScorer(double gapPenalty, ICostModel scorer)
    {
        SetGapPenalty(gapPenalty);
        SetScorer(scorer);
    }

    public override double GetRatio(string first, string second)
    {
        if (first == null || second == null)
            return 0;
        double total = GetTotal(first, second);
        double limit = Math.Min(first.Length, second.Length);
        // The ceiling per character is the larger of the model's parameterless baem() and the
        // negated gap penalty; e.g. lengths 5 and 3 with baem() 2 and penalty 0.5 give limit 3 × 2
        // = 6.
        if (Scorer().baem() > -GapPenalty())
            limit *= Scorer().baem();
        else
            limit *= -GapPenalty();
        // A zero limit, as when one string is empty, yields 1 instead of dividing by zero.
        if (limit == 0)
            return 1;
        return total / limit;
    }

    public override double GetAverage(string first, string second)
    {
        if (first != null && second != null) {
            double firstLength = first.Length;
            double secondLength = second.Length;
            return (firstLength * secondLength + firstLength + secondLength) * 0.0001610000035725534;
        }
        return 0;
    }

    public override double GetTotal(string first, string second)
    {
        if (first == null || second == null)
            return 0;
        int firstLength = first.Length;
        int secondLength = second.Length;
        // With one string empty no matrix is built and the other string's length is returned.
        if (firstLength == 0)
            return secondLength;
        if (secondLength == 0)
            return firstLength;
        double[][] matrix = new double[firstLength][];
        for (int row = 0; row < firstLength; row++)
            matrix[row] = new double[secondLength];
        double best;
        int i;
        double cost;
        int j;
        best = 0;
        for (i = 0; i < firstLength; i++) {
            cost = Scorer().baem(first, i, second, 0);
            if (i == 0)
                matrix[0][0] = MathHelpers.Max(0, -GapPenalty(), cost);
            else
                matrix[i][0] = MathHelpers.Max(0, matrix[i - 1][0] - GapPenalty(), cost);
            if (matrix[i][0] > best)
                best = matrix[i][0];
        }
        for (j = 0; j < secondLength; j++) {
            cost = Scorer().baem(first, 0, second, j);
            // This recomputes cell [0][0] from the same inputs as the first loop, so its value
            // does not change.
            if (j == 0)
                matrix[0][0] = MathHelpers.Max(0, -GapPenalty(), cost);
            else
                matrix[0][j] = MathHelpers.Max(0, matrix[0][j - 1] - GapPenalty(), cost);
            if (matrix[0][j] > best)
                best = matrix[0][j];
        }
        // Interior cells read the row above, the column to the left and the diagonal, which the
        // two edge loops have already filled.
        for (i = 1; i < firstLength; i++) {
            for (j = 1; j < secondLength; j++) {
                cost = Scorer().baem(first, i, second, j);
                matrix[i][j] = MathHelpers.Max(0, matrix[i - 1][j] - GapPenalty(), matrix[i][j - 1] - GapPenalty(), matrix[i - 1][j - 1] + cost);
                if (matrix[i][j] > best)
                    best = matrix[i][j];
            }
        }
        return best;
    }

    public ICostModel Scorer()
    {
        return scorer;
    }

    public void SetScorer(ICostModel scorer)
    {
        this.scorer = scorer;
    }

    public double GapPenalty()
    {
        return gapPenalty;
    }

    public void SetGapPenalty(double gapPenalty)
    {
        this.gapPenalty = gapPenalty;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetDefaultRatio()
    {
        return StringTable2.Lookup(-2077839819);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetDefaultAverage()
    {
        return StringTable2.Lookup(-2077839723);
    }
}
