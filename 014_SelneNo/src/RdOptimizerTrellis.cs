/*
 * Chooses one quantizer per row by dynamic programming over a table indexed by row and accumulated
 * norm. Optimize seeds row 0 and extends each later row from every reachable cell of the row
 * before. It then calls FindBudget, which walks norms down from the budget and uses Backtrack to
 * rebuild and check a full vector. The tables get their start values only in the constructor, so
 * each Optimize run needs a new instance.
 */
using SelneNo.CoreExceptions;
using SelneNo.ImageOptions;

/// <summary>
/// Rate-distortion optimizer that searches quantizers with a trellis.
/// </summary>
[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly", Justification = "Done")]
internal sealed class RdOptimizerTrellis
{
    private readonly int height;
    private readonly int budget;
    private readonly RdOptimizerSettings settings;
    /// <summary>
    /// costs[r][n] is the lowest total cost over rows 0..r whose norms add up to n; int.MaxValue
    /// marks a cell that no path has reached.
    /// </summary>
    private readonly int[][] costs;
    /// <summary>
    /// quantizers[r][n] is the value chosen at row r on the best path to norm n; 0 means no value
    /// was recorded.
    /// </summary>
    private readonly int[][] quantizers;

    /// <summary>
    /// Initializes a new instance of the <see cref="RdOptimizerTrellis"/> class.
    /// </summary>
    /// <param name="height">The height.</param>
    /// <param name="normBudget">The norm budget.</param>
    /// <param name="settings">The settings.</param>
    public RdOptimizerTrellis(int height, int normBudget, RdOptimizerSettings settings)
    {
        this.height = height;
        this.budget = normBudget;
        this.costs = new int[height][];
        for (var i = 0; i < height; i++)
        {
            // normBudget + 1 columns, so every norm from 0 up to and including the budget has a
            // cell.
            this.costs[i] = new int[normBudget + 1];
        }

        ArrayFiller.Fill(this.costs, int.MaxValue);
        this.quantizers = new int[height][];
        for (var i = 0; i < height; i++)
        {
            this.quantizers[i] = new int[normBudget + 1];
        }

        this.settings = settings;
    }

    /// <summary>
    /// Performs quantization using Viterbi algorithm to obtain the best Q vectors
    /// </summary>
    /// <param name="weightsTable">The weights table.</param>
    /// <param name="coefficients">The coefficients.</param>
    /// <param name="rqTable">The rq table.</param>
    /// <returns>The best fitting norm budget</returns>
    public int Optimize(Histogram weightsTable, CoefficientMatrix coefficients, int[][] rqTable)
    {
        var normTable = weightsTable.GetBins();
        var normByRQTable = coefficients.ScaleToIntegers();

        this.InitializeFirstRow(normTable, normByRQTable, rqTable);

        var normBudget = this.budget;
        int height = normByRQTable.GetLength(0);
        var maxQ = this.settings.MaxQ;
        var reverseTable = new int[maxQ];
        for (var j = 0; j < maxQ; j++)
        {
            reverseTable[j] = ArrayStatistics.bqeo(j, maxQ);
        }

        for (var r = 1; r < height; r++)
        {
            // Rows 0 and 1 of rqTable give, for this row, the lower and upper bound of the
            // inclusive column range that is tried.
            var mixStart = ArrayStatistics.bqen(rqTable[0][r]);
            var mixEnd = ArrayStatistics.bqen(rqTable[1][r]);

            for (var n1 = 0; n1 <= normBudget; n1++)
            {
                // Skipping unreached cells also keeps int.MaxValue out of the addition below,
                // where it could overflow.
                if (this.costs[r - 1][n1] == int.MaxValue)
                {
                    continue;
                }

                for (var i = mixStart; i <= mixEnd; i++)
                {
                    // Example with budget 3: row r-1 reached norm 1 at cost 5 and norm 2 at cost
                    // 3, and column i adds norm 1 at cost 4. Then cell 2 gets cost 9 and cell 3
                    // gets cost 7.
                    var n2 = n1 + normTable[r][i];
                    if (n2 > normBudget)
                    {
                        continue;
                    }

                    var cost = normByRQTable[r][i] + this.costs[r - 1][n1];
                    if (cost >= this.costs[r][n2])
                    {
                        continue;
                    }

                    this.costs[r][n2] = cost;
                    this.quantizers[r][n2] = reverseTable[i];
                }
            }
        }

        return this.FindBudget(weightsTable, this.budget);
    }

    /// <summary>
    /// Gets the Qt.
    /// </summary>
    /// <param name="finalNorm">The final norm.</param>
    /// <param name="noiseMid">The noise mid.</param>
    /// <returns>Qt vector, or null if finalNorm is negative</returns>
    public int[] Backtrack(int finalNorm, Histogram noiseMid)
    {
        if (finalNorm < 0)
        {
            return null;
        }

        var q = new int[this.height];
        var j = finalNorm;
        // Walks from the last row to the first, with j holding the norm still left for rows 0..i;
        // when j falls outside 0..budget, q[i] keeps its default 0.
        for (var i = this.height - 1; i >= 0; --i)
        {
            if ((j >= 0) && (j <= this.budget))
            {
                q[i] = this.quantizers[i][j] > 0 ? this.quantizers[i][j] : this.settings.MinQ;
            }

            // Subtracts the norm that noiseMid gives this row for the chosen quantizer, which sets
            // j for the previous row.
            j -= noiseMid.GetBins()[i][ArrayStatistics.bqen(q[i])];
        }

        return q;
    }

    /// <summary>
    /// Initializes the Viterbi matrix
    /// </summary>
    /// <param name="normTable">The norm table.</param>
    /// <param name="normByRQTable">The _by r q table.</param>
    /// <param name="rqTable">The rq table.</param>
    private void InitializeFirstRow(int[][] normTable, int[][] normByRQTable, int[][] rqTable)
    {
        for (var r = ArrayStatistics.bqen(rqTable[0][0]); r <= ArrayStatistics.bqen(rqTable[1][0]); r++)
        {
            if (normTable[0][r] <= this.budget &&
                normByRQTable[0][r] < this.costs[0][normTable[0][r]])
            {
                this.costs[0][normTable[0][r]] = normByRQTable[0][r];
                this.quantizers[0][normTable[0][r]] = ArrayStatistics.bqeo(r, this.settings.MaxQ);
            }
        }
    }

    private int FindBudget(Histogram weightsTable, int normBudget)
    {
        var lastPosition = this.quantizers.GetLength(0) - 1;
        // Tries norms from the budget downward and stops at the first one that has a quantizer in
        // the last row and whose rebuilt vector passes the bqep check against the budget. Norm 0
        // is never tried, and reaching it throws.
        while (normBudget > 0)
        {
            if (this.quantizers[lastPosition][normBudget] > 0)
            {
                var quantized = this.Backtrack(normBudget, weightsTable);
                if ((quantized != null) && (ArrayStatistics.bqep(weightsTable.Lookup(quantized)) <= this.budget))
                {
                    break;
                }
            }

            --normBudget;
        }

        if (normBudget <= 0)
        {
            throw new DataMissmatchError(StringTable.GetString(1522709226));
        }

        return normBudget;
    }
}
