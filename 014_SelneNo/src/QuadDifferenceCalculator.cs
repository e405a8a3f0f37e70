/// <summary>
/// For each of four channels, adds the table entry of the second pixel index minus that of the
/// first into buffer; yTable holds four entries per index, so index 2 covers entries 8 to 11.
/// </summary>
internal sealed class QuadDifferenceCalculator : ColorDeltaHelper {
    private readonly int[] yTable;

    public QuadDifferenceCalculator(int[] yTable) {
        this.yTable = yTable;
    }

    public void AccumulateDifference(int firstPixelIndex, int secondPixelIndex, int[] buffer) {
        for (int index = 0; index < 4; ++index) {
            int num = this.yTable[index + (secondPixelIndex << 2)] - this.yTable[index + (firstPixelIndex << 2)];
            if (num != 0)
                buffer[index] += num;
        }
    }
}
