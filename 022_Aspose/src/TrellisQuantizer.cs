/*
 * Picks one quantizer per row under a total rate budget by dynamic programming. bestCosts[row][r]
 * holds the smallest summed distortion for rows 0 through row that uses exactly r rate units, with
 * int.MaxValue marking an unreachable r, and bestChoices[row][r] holds the quantizer value chosen
 * for that row in that state. Optimize fills both tables row by row, FindFeasibleRate searches
 * downward from the budget for a usable final rate, and Backtrack walks the choices back from the
 * last row. The tables are initialized only in the constructor, so each instance serves one
 * Optimize call.
 */
using Aspose.PSD.CoreExceptions;
using Aspose.PSD.ImageOptions;

internal sealed class TrellisQuantizer {
    private readonly int rowCount;
    private readonly int maxRate;
    private readonly RdOptimizerSettings settings;
    private readonly int[][] bestCosts;
    private readonly int[][] bestChoices;
    public TrellisQuantizer(int rows, int rateBudget, RdOptimizerSettings optimizerSettings) {
        rowCount = rows;
        maxRate = rateBudget;
        bestCosts = new int[rows][];
        for (int row = 0; row < rows; row++) {
            bestCosts[row] = new int[rateBudget + 1];
        }
        ArrayFiller.Fill(bestCosts, int.MaxValue);
        bestChoices = new int[rows][];
        for (int row = 0; row < rows; row++) {
            bestChoices[row] = new int[rateBudget + 1];
        }
        settings = optimizerSettings;
    }
    /// <summary>
    /// Each candidate index in a row's range adds its rate to every reachable rate of the previous
    /// row and keeps the cheaper total. With a budget of 4, a row 0 index with rate 1 and
    /// distortion 5 gives bestCosts[0][1] = 5, and a row 1 index with rate 2 and distortion 3 then
    /// gives bestCosts[1][3] = 8. The distortion table must not have more rows than the constructor
    /// was given.
    /// </summary>
    public int Optimize(HistogramTable histogram, DoubleMatrix distortion, int[][] bounds) {
        int[][] rates = histogram.GetTable();
        int[][] distortions = distortion.ToScaledIntegers();
        InitializeFirstRow(rates, distortions, bounds);
        int budget = maxRate;
        int rows = distortions.GetLength(0);
        int maxQ = settings.MaxQ;
        int[] quantizers = new int[maxQ];
        for (int q = 0; q < maxQ; q++) {
            quantizers[q] = IndexMath.aidz(q, maxQ);
        }
        for (int row = 1; row < rows; row++) {
            int first = IndexMath.aidz(bounds[0][row]);
            int last = IndexMath.aidz(bounds[1][row]);
            for (int used = 0; used <= budget; used++) {
                if (bestCosts[row - 1][used] != int.MaxValue) {
                    for (int index = first; index <= last; index++) {
                        int total = used + rates[row][index];
                        if (total <= budget) {
                            int cost = distortions[row][index] + bestCosts[row - 1][used];
                            if (cost < bestCosts[row][total]) {
                                bestCosts[row][total] = cost;
                                bestChoices[row][total] = quantizers[index];
                            }
                        }
                    }
                }
            }
        }
        return FindFeasibleRate(histogram, maxRate);
    }
    /// <summary>
    /// Walks from the last row up, taking the choice stored at the remaining rate, or settings.MinQ
    /// when none is stored, then subtracts that row's rate for the chosen value. A stored 0 counts
    /// as no choice, since the tables start filled with 0.
    /// </summary>
    public int[] Backtrack(int rate, HistogramTable histogram) {
        if (rate < 0) {
            return null;
        }
        int[] result = new int[rowCount];
        int remaining = rate;
        for (int row = rowCount - 1; row >= 0; row--) {
            if (remaining >= 0 && remaining <= maxRate) {
                result[row] = bestChoices[row][remaining] > 0 ? bestChoices[row][remaining] : settings.MinQ;
            }
            remaining -= histogram.GetTable()[row][IndexMath.aidz(result[row])];
        }
        return result;
    }
    private void InitializeFirstRow(int[][] rates, int[][] distortions, int[][] bounds) {
        for (int index = IndexMath.aidz(bounds[0][0]); index <= IndexMath.aidz(bounds[1][0]); index++) {
            if (rates[0][index] <= maxRate && distortions[0][index] < bestCosts[0][rates[0][index]]) {
                bestCosts[0][rates[0][index]] = distortions[0][index];
                bestChoices[0][rates[0][index]] = IndexMath.aidz(index, settings.MaxQ);
            }
        }
    }
    /// <summary>
    /// Tries rates from the budget down to 1. It stops at the first rate with a stored final-row
    /// choice whose backtracked choices give a histogram value within the budget. Rate 0 is never
    /// returned, and reaching it throws DataMissmatchError.
    /// </summary>
    private int FindFeasibleRate(HistogramTable histogram, int rate) {
        int lastRow = bestChoices.GetLength(0) - 1;
        for (; rate > 0; rate--) {
            if (bestChoices[lastRow][rate] > 0) {
                int[] choices = Backtrack(rate, histogram);
                if (choices != null && IndexMath.aidz(histogram.GetValues(choices)) <= maxRate) {
                    break;
                }
            }
        }
        if (rate <= 0) {
            throw new DataMissmatchError(StringTable.DecodeString(2109613035));
        }
        return rate;
    }
}
