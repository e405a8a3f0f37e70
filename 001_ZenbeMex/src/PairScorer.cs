/// <summary>
/// Scores a pair of items once, at construction, according to the mode. Screen mode uses the first
/// item's etpg on the second, Euclidean mode uses etpf, and any other mode leaves the score at its
/// initial 0. Calculate must run before the average of both items' etpe values is taken and the
/// score is divided by it. An average of 0 makes the normalized score infinite or NaN.
/// </summary>
internal sealed class PairScorer
{
    private readonly wjs _first;

    private readonly wjs _second;

    private float _score;

    private readonly float _normalizedScore;

    private readonly mg _mode;

    private readonly float _average;

    internal PairScorer(wjs first, wjs second, mg mode)
    {
        _first = first;
        _second = second;
        _mode = mode;
        Calculate();
        _average = (GetFirst().etpe() + GetSecond().etpe()) / 2f;
        _normalizedScore = GetScore() / GetAverage();
    }

    internal wjs GetFirst()
    {
        return _first;
    }

    internal wjs GetSecond()
    {
        return _second;
    }

    internal float GetScore()
    {
        return _score;
    }

    private void SetScore(float score)
    {
        _score = score;
    }

    internal float GetNormalizedScore()
    {
        return _normalizedScore;
    }

    internal mg GetMode()
    {
        return _mode;
    }

    internal float GetAverage()
    {
        return _average;
    }

    private void Calculate()
    {
        mg mode = GetMode();
        float score;
        switch (mode)
        {
            case mg.ScreenDetectionMethod:
                score = GetFirst().etpg(GetSecond());
                break;
            case mg.EuclideanMetricDetectionMethod:
                score = GetFirst().etpf(GetSecond());
                break;
            default:
                score = GetScore();
                break;
        }

        SetScore(score);
    }
}
