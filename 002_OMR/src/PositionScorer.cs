using System;
using System.Drawing;

/// <summary>
/// Scores how close the four corner marks lie to the page corners and A to its nearest corner,
/// returning the worst value.
/// </summary>
internal sealed class PositionScorer : ScoreCalculatorBase
{
    private PooledByteMatrix storageData;

    internal PositionScorer(PooledByteMatrix ced)
    {
        StorageData = ced;
    }

    private PooledByteMatrix StorageData
    {
        get { return storageData; }
        set { storageData = value; }
    }

    public float Evaluate(ElementCorners corners)
    {
        float confidence = float.MaxValue;

        // The tolerance unit is half the page in each axis, so one half-page of offset scores -1.
        var calculatedAnchorSize = new System.Drawing.Size(StorageData.Width / 2, StorageData.Height / 2);

        var topLeftPosition = new Point(0, 0);
        var topRightPosition = new Point(StorageData.Width, 0);
        var botLeftPosition = new Point(0, StorageData.Height);
        var botRightPosition = new Point(StorageData.Width, StorageData.Height);

        // Left Top point:
        confidence = Math.Min(confidence, ConfidenceCalculation(corners.GetPointB().GetOrigin(),
            false, false, topLeftPosition, calculatedAnchorSize));

        // Right Top point:
        confidence = Math.Min(confidence, ConfidenceCalculation(corners.GetPointC().GetOrigin(),
            true, false, topRightPosition, calculatedAnchorSize));

        // Left Bottom point:
        confidence = Math.Min(confidence, ConfidenceCalculation(corners.GetPointE().GetOrigin(),
            false, true, botLeftPosition, calculatedAnchorSize));

        // Right Bottom point:
        confidence = Math.Min(confidence, ConfidenceCalculation(corners.GetPointD().GetOrigin(),
            true, true, botRightPosition, calculatedAnchorSize));

        // Center point:
        confidence = Math.Min(confidence, GetCenterConfidence(corners.GetPointA().GetOrigin(), calculatedAnchorSize));

        return confidence;
    }

    /// <summary>
    /// The quadrant holding A decides which page corner it is compared with.
    /// </summary>
    private float GetCenterConfidence(Aspose.OMR.Model.Elementary.Point anchor, Size calculatedSize)
    {
        // Check 4 quarters of page:
        bool isRight, isBottom;
        GetRightBottomFlags(anchor, out isRight, out isBottom);

        var anchorPosition = new Point(0, 0);

        if (isRight)
            anchorPosition.X = StorageData.Width;

        if (isBottom)
            anchorPosition.Y = StorageData.Height;

        return ConfidenceCalculation(anchor, isRight, isBottom, anchorPosition, calculatedSize);
    }

    private void GetRightBottomFlags(Aspose.OMR.Model.Elementary.Point anchor, out bool isRight, out bool isBottom)
    {
        var pageCenter = new System.Drawing.Point(StorageData.Width / 2, StorageData.Height / 2);

        // A point exactly on the centre line counts as left or top.
        isRight = anchor.X > pageCenter.X;
        isBottom = anchor.Y > pageCenter.Y;
    }

    /// <summary>
    /// Both points are shifted by the same amount on right or bottom, so the shift does not change
    /// the distance between them.
    /// </summary>
    private float ConfidenceCalculation(Aspose.OMR.Model.Elementary.Point anchor, bool isRight, bool isBottom, System.Drawing.Point anchorPos, Size calculatedSize)
    {
        if (isRight == true)
        {
            anchor.X -= calculatedSize.Width;
            anchorPos.X -= calculatedSize.Width;
        }

        if (isBottom == true)
        {
            anchor.Y -= calculatedSize.Height;
            anchorPos.Y -= calculatedSize.Height;
        }

        // Distance and Confidence calculation. 
        double xDist = Math.Abs(anchorPos.X - anchor.X);
        double yDist = Math.Abs(anchorPos.Y - anchor.Y);

        // The value is distance over tolerance, negated; the axis that is further off decides the
        // result.
        float xConf = -(float)(xDist / calculatedSize.Width);
        float yConf = -(float)(yDist / calculatedSize.Height);

        return Math.Min(xConf, yConf);
    }
}
