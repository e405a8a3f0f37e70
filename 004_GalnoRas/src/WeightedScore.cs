/// <summary>
/// Text width is the measured width plus the weight for each code point, so measured 50, weight 2
/// and 5 code points give 60. Height is always the weight.
/// </summary>
internal sealed class WeightedScore : IMeasureProvider {
    private readonly double weight;

    public WeightedScore(double weight) {
        this.weight = weight;
    }

    public double GetWidth(ShapeElement2 element) {
        string str = element.ToString();
        return element.Fill().MeasureText(str) + weight * CodePointEnumerator.CountCodePoints(str);
    }

    public double GetHeight(ShapeElement2 element) {
        return weight;
    }
}
