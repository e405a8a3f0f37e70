internal sealed class ScoreAverager : ScoreCalculatorBase
{
    public ScoreAverager() { }

    /// <summary>
    /// Plain mean of GetRight over the five corner candidates; the divisor 5 must change if the
    /// array does.
    /// </summary>
    public float AverageScore(ElementCorners corners)
    {
        double total = 0;
        MarkCandidate[] arr = new MarkCandidate[] { corners.GetPointB(), corners.GetPointC(), corners.GetPointE(), corners.GetPointD(), corners.GetPointA() };
        foreach (var item in arr)
        {
            total += item.GetRight();
        }
        return (float)(total / 5.0);
    }
}
