/// <summary>
/// Keeps a count and four running double sums, all starting at zero.
/// </summary>
internal sealed class ColorAccumulator {
    private int count;
    private double[] sums = new double[4];
    public ColorAccumulator() {
    }
}
