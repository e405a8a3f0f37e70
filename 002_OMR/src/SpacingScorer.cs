using System;

/// <summary>
/// Scores five candidate marks by how close their widths are; a better fit gives a result nearer
/// zero.
/// </summary>
internal sealed class SpacingScorer : ScoreCalculatorBase
{
    public SpacingScorer()
    {
    }

    public float Evaluate(ElementCorners corners)
    {
        float confidence = 0.0f;

        float currHeight;
        // Corners B, C, E and D set the mean size, which then sets the expected width of A.
        confidence += GetHeightConfidence(corners, out currHeight);
        confidence += GetWidthConfidence(corners, currHeight);

        return confidence;
    }

    private float GetWidthConfidence(ElementCorners corners, float height)
    {
        // A is expected to be 1.385 times the corner mean; a mean of 20 expects 27.7.
        float rightWidthConfidence = 1.385f * height;

        return GetAggregateConfidence(corners.GetPointA(), rightWidthConfidence);
    }

    private float GetHeightConfidence(ElementCorners corners, out float currHeight)
    {
        float heightConfidence = 0.0f;

        float avgHeight = GetAnchorSize(corners.GetPointB()) +
            GetAnchorSize(corners.GetPointC()) +
            GetAnchorSize(corners.GetPointE()) +
            GetAnchorSize(corners.GetPointD());

        currHeight = avgHeight / 4;

        // The running value starts at 0 and each penalty is at most 0, so this keeps the worst
        // relative deviation.
        heightConfidence = Math.Min(heightConfidence, GetAggregateConfidence(corners.GetPointB(), currHeight));
        heightConfidence = Math.Min(heightConfidence, GetAggregateConfidence(corners.GetPointC(), currHeight));
        heightConfidence = Math.Min(heightConfidence, GetAggregateConfidence(corners.GetPointE(), currHeight));
        heightConfidence = Math.Min(heightConfidence, GetAggregateConfidence(corners.GetPointD(), currHeight));

        return heightConfidence;
    }

    private float GetAggregateConfidence(MarkCandidate candidate, float height)
    {
        float heightConfidence = Math.Abs(height - GetAnchorSize(candidate));

        // Relative error is |expected - width| / expected; 18 against 20 gives -0.1. An expected
        // value of 0 divides by zero.
        float calculatedConfidence = (float)heightConfidence / height;

        return -calculatedConfidence;
    }

    private float GetAnchorSize(MarkCandidate candidate)
    {
        return (float)candidate.GetWidth();
    }
}
