/*
 * Picks one quantizer per row by dynamic programming over the bit count used so far.
 * costs[row][bits] holds the least summed distortion for rows up to row using exactly bits bits,
 * and choices holds the quantizer that achieved it. ComputeCost fills both tables and then
 * searches down from the bit limit for a total whose backtracked quantizers fit. Backtrack walks
 * the rows from last to first, subtracting each row's bits.
 */
using SelneNo.CoreExceptions;
using SelneNo.ImageOptions;

/// <summary>
/// Chooses quantizer values per row that minimize distortion within a bit budget.
/// </summary>
internal sealed class TrellisQuantizer
{
    private readonly int rowCount;
    private readonly int maxBits;
    private readonly RdOptimizerSettings settings;
    /// <summary>
    /// int.MaxValue marks a bit count not reachable at that row.
    /// </summary>
    private readonly int[][] costs;
    /// <summary>
    /// Zero means no quantizer was recorded for that row and bit count, since int arrays start at
    /// zero.
    /// </summary>
    private readonly int[][] choices;

    public TrellisQuantizer(int rowCount, int maxBits, RdOptimizerSettings settings)
    {
        this.rowCount = rowCount;
        this.maxBits = maxBits;
        costs = new int[rowCount][];
        for (int i = 0; i < rowCount; i++)
        {
            costs[i] = new int[maxBits + 1];
        }
        // Every cell starts unreachable, so only counts set by InitializeFirstRow can seed the
        // later rows.
        ArrayFill.Fill(costs, int.MaxValue);
        choices = new int[rowCount][];
        for (int i = 0; i < rowCount; i++)
        {
            choices[i] = new int[maxBits + 1];
        }
        this.settings = settings;
    }

    /// <summary>
    /// Fills the cost table and returns the best reachable bit count.
    /// </summary>
    public int ComputeCost(CellTable table, WeightMatrix weights, int[][] ranges)
    {
        int[][] cells = table.GetCells();
        int[][] distortion = weights.Quantize();
        InitializeFirstRow(cells, distortion, ranges);
        int budget = maxBits;
        int rows = distortion.GetLength(0);
        int maxQ = settings.MaxQ;
        // Precomputed quantizer value for each column index, used when a choice is recorded.
        int[] quantizers = new int[maxQ];
        for (int n = 0; n < maxQ; n++)
        {
            quantizers[n] = MathUtil2.IncrementBelow(n, maxQ);
        }
        for (int row = 1; row < rows; row++)
        {
            // The row's allowed quantizer range, turned into column indices the same way Backtrack
            // turns choices back.
            int from = MathUtil2.DecrementIfPositive(ranges[0][row]);
            int to = MathUtil2.DecrementIfPositive(ranges[1][row]);
            for (int bits = 0; bits <= budget; bits++)
            {
                // Only bit counts reached by the previous row are extended.
                if (costs[row - 1][bits] != int.MaxValue)
                {
                    for (int q = from; q <= to; q++)
                    {
                        int total = bits + cells[row][q];
                        if (total <= budget)
                        {
                            // Example: costs[0][5] = 10, cells[1][q] = 3 and distortion[1][q] = 4
                            // give costs[1][8] = 14 if that is lower than what is stored.
                            int cost = distortion[row][q] + costs[row - 1][bits];
                            if (cost < costs[row][total])
                            {
                                costs[row][total] = cost;
                                choices[row][total] = quantizers[q];
                            }
                        }
                    }
                }
            }
        }
        return FindBestBudget(table, maxBits);
    }

    /// <summary>
    /// Reads back the chosen quantizers for the given bit count.
    /// </summary>
    public int[] Backtrack(int budget, CellTable table)
    {
        if (budget < 0)
        {
            return null;
        }
        int[] result = new int[rowCount];
        int remaining = budget;
        for (int row = rowCount - 1; row >= 0; row--)
        {
            if (remaining >= 0 && remaining <= maxBits)
            {
                // When no quantizer was recorded, the minimum quantizer from the settings is used.
                result[row] = choices[row][remaining] > 0 ? choices[row][remaining] : settings.MinQ;
            }
            // Removes the chosen row's bits. Once remaining leaves 0 to maxBits, the earlier rows
            // keep 0.
            remaining -= table.GetCells()[row][MathUtil2.DecrementIfPositive(result[row])];
        }
        return result;
    }

    private void InitializeFirstRow(int[][] cells, int[][] distortion, int[][] ranges)
    {
        for (int q = MathUtil2.DecrementIfPositive(ranges[0][0]); q <= MathUtil2.DecrementIfPositive(ranges[1][0]); q++)
        {
            // Counts above the limit are skipped, and among columns with the same bit count the
            // lowest distortion wins.
            if (cells[0][q] <= maxBits && distortion[0][q] < costs[0][cells[0][q]])
            {
                costs[0][cells[0][q]] = distortion[0][q];
                choices[0][cells[0][q]] = MathUtil2.IncrementBelow(q, settings.MaxQ);
            }
        }
    }

    private int FindBestBudget(CellTable table, int budget)
    {
        int lastRow = choices.GetLength(0) - 1;
        // Descends from the limit and stops at the first count whose last row has a choice and
        // whose mapped quantizers sum to at most maxBits. A count of 0 is never tried, so the
        // search throws instead.
        for (; budget > 0; budget--)
        {
            if (choices[lastRow][budget] > 0)
            {
                int[] quantizers = Backtrack(budget, table);
                if (quantizers != null && MathUtil2.Sum(table.MapValues(quantizers)) <= maxBits)
                {
                    break;
                }
            }
        }
        if (budget <= 0)
        {
            throw new DataMissmatchError(StringDecoder.DecodeString(312994147));
        }
        return budget;
    }
}
