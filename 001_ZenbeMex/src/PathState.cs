/*
 * Mutable record of a path's drawing settings: closed, smooth and filled flags, a step count, and
 * point and weight arrays. Both arrays are kept by reference, so later changes a caller makes to
 * them show up here.
 */
using System.Drawing;

internal sealed class PathState
{
    #region Static Members

    /// <summary>
    /// All flags are false, the step count is zero, and there are no point or weight arrays.
    /// </summary>
    internal static PathState CreateEmpty()
    {
        return new PathState(false, false, false, 0, null, null);
    }

    #endregion

    #region Instance Members

    internal bool GetIsClosed()
    {
        return mIsClosed;
    }

    internal void SetIsClosed(bool value)
    {
        mIsClosed = value;
    }

    internal bool GetIsSmooth()
    {
        return mIsSmooth;
    }

    internal void SetIsSmooth(bool value)
    {
        mIsSmooth = value;
    }

    internal bool GetIsFilled()
    {
        return mIsFilled;
    }

    internal void SetIsFilled(bool value)
    {
        mIsFilled = value;
    }

    internal int GetStepCount()
    {
        return mStepCount;
    }

    internal void SetStepCount(int value)
    {
        mStepCount = value;
    }

    internal PointF[] GetPoints()
    {
        return mPoints;
    }

    internal void SetPoints(PointF[] value)
    {
        mPoints = value;
    }

    internal float[] GetWeights()
    {
        return mWeights;
    }

    internal void SetWeights(float[] value)
    {
        mWeights = value;
    }

    /// <summary>
    /// Every value goes through its setter, in the same order as the parameters.
    /// </summary>
    internal PathState(bool isClosed, bool isSmooth, bool isFilled, int stepCount, PointF[] points, float[] weights)
    {
        this.SetIsClosed(isClosed);
        this.SetIsSmooth(isSmooth);
        this.SetIsFilled(isFilled);
        this.SetStepCount(stepCount);
        this.SetPoints(points);
        this.SetWeights(weights);
    }

    #endregion

    #region Fields

    private bool mIsClosed;
    private bool mIsSmooth;
    private bool mIsFilled;
    private int mStepCount;
    private PointF[] mPoints;
    private float[] mWeights;

    #endregion
}
