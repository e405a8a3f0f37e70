/// <summary>
/// Keeps three independent integer running totals that callers add to and clear, either all
/// together through Reset or one at a time; int addition wraps on overflow unless the build uses
/// checked arithmetic.
/// </summary>
internal sealed class ChannelAccumulator {
    private int sumX;
    private int sumY;
    private int sumZ;
    public ChannelAccumulator() {
    }
    public int GetSumX() {
        return sumX;
    }
    public int GetSumY() {
        return sumY;
    }
    public int GetSumZ() {
        return sumZ;
    }
    public void Reset() {
        sumX = sumY = sumZ = 0;
    }
    public void AddX(int value) {
        sumX += value;
    }
    public void AddY(int value) {
        sumY += value;
    }
    public void AddZ(int value) {
        sumZ += value;
    }
    public void ResetX() {
        sumX = 0;
    }
    public void ResetY() {
        sumY = 0;
    }
    public void ResetZ() {
        sumZ = 0;
    }
}
