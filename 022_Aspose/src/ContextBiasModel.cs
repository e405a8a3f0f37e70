/// <summary>
/// Tracks running error statistics for one coding context: an error sum, a sample count and a count
/// of negative errors. All three are halved together when the count reaches a reset threshold.
/// ComputeGolombK derives a shift parameter from them, and ComputeResidual and CorrectionFlag use
/// the share of negative errors to pick a sign. UpdateState advances the statistics after each
/// sample.
/// </summary>
internal sealed class ContextBiasModel {
    private int errorSum;
    private int stepSize;
    private int resetThreshold;
    private int count;
    private int negativeCount;
    public ContextBiasModel() {
    }
    public ContextBiasModel(int initialErrorSum, int stepSize, int resetThreshold) {
        this.errorSum = initialErrorSum;
        this.stepSize = stepSize;
        this.resetThreshold = (byte) resetThreshold;
        this.count = 1;
        this.negativeCount = 0;
    }
    public int GetStepSize() {
        return this.stepSize;
    }
    /// <summary>
    /// Counts how many doublings of count reach errorSum + (count/2) × stepSize; for example,
    /// errorSum 10, count 1 and stepSize 4 give limit 10, and 1 → 2 → 4 → 8 → 16 yields k = 4.
    /// </summary>
    public int ComputeGolombK() {
        int limit = this.errorSum + (this.count >> 1) * this.stepSize;
        int scaled = this.count;
        int k = 0;
        while (scaled < limit) {
            scaled <<= 1;
            k++;
        }
        return k;
    }
    public void UpdateState(int error, int magnitude) {
        if (error < 0) {
            this.negativeCount++;
        }
        // The shift binds after the subtraction, so (magnitude + 1 − stepSize) >> 1 is added; for
        // example, magnitude 7 and stepSize 4 add 2.
        this.errorSum += magnitude + 1 - this.stepSize >> 1;
        // Halving the sum, count and negative count together bounds their growth while keeping
        // their ratios roughly the same.
        if (this.count == this.resetThreshold) {
            this.errorSum >>= 1;
            this.count >>= 1;
            this.negativeCount >>= 1;
        }
        this.count++;
    }
    /// <summary>
    /// Folds a mapped value back into a magnitude; for example, 5 gives 3 and 4 gives 2. The sign
    /// depends on parity, k, and whether negatives are under half of count.
    /// </summary>
    public int ComputeResidual(int mapped, int k) {
        int odd = mapped & 1;
        int magnitude = (mapped + odd) / 2;
        bool isOdd = odd == 1;
        if ((k != 0 || !(2 * this.negativeCount < this.count)) == isOdd) {
            return -magnitude;
        }
        return magnitude;
    }
    public int CorrectionFlag(int error, int k) {
        if (k == 0 && error > 0 && 2 * this.negativeCount < this.count) {
            return 1;
        }
        if (error < 0 && 2 * this.negativeCount >= this.count) {
            return 1;
        }
        if (error < 0 && k != 0) {
            return 1;
        }
        return 0;
    }
}
