/*
 * Compares one side of a primary stroke against a secondary stroke's side times a scale factor.
 * When the primary exceeds that limit, it writes the scaled secondary value into the primary. The
 * inverted flag picks the side: weight when false, opacity when true.
 */
using System;

internal sealed class ScaleCalculator2
{
    public ScaleCalculator2(
        IStrokeOptions contourToCheck,
        IStrokeOptions contourAux,
        float scale,
        bool isSideInverted)
    {
        mToCheck = contourToCheck;
        mAux = contourAux;
        mScale = scale;

        mIsSideInverted = isSideInverted;
    }

    public IStrokeOptions Primary()
    {
        return mToCheck;
    }

    public IStrokeOptions Secondary()
    {
        return mAux;
    }

    public float Scale()
    {
        return mScale;
    }

    public bool IsVertical()
    {
        return mIsSideInverted;
    }

    /// <summary>
    /// An infinite secondary always fits, even when the primary is infinite; otherwise an infinite
    /// primary never fits. For example, secondary 4 with scale 2 gives a limit of 8, so a primary
    /// of 6 fits and 10 does not.
    /// </summary>
    public bool FitsWithinScale()
    {
        if (float.IsInfinity(ValueOfSide(Secondary())))
        {
            return true;
        }

        if (float.IsInfinity(ValueOfSide(Primary())))
        {
            return false;
        }

        return Math.Abs(ValueOfSide(Primary())) <= Math.Abs(ValueOfSide(Secondary()) * Scale());
    }

    public bool TryApplyScale()
    {
        if (FitsWithinScale())
        {
            return false;
        }

        if (IsVertical())
        {
            Primary().SetFillAlpha(Secondary().GetOpacity() * Scale());
        }
        else
        {
            Primary().SetOpacity(Secondary().GetWeight() * Scale());
        }

        // Visibility is only ever turned on here, never off.
        if (Secondary().IsEnabled())
        {
            Primary().SetVisible(true);
        }

        return true;
    }

    private float ValueOfSide(IStrokeOptions contour)
    {
        if (!IsVertical())
        {
            return contour.GetWeight();
        }
        else
        {
            return contour.GetOpacity();
        }
    }

    private readonly IStrokeOptions mToCheck;

    private readonly IStrokeOptions mAux;

    private readonly float mScale;

    private readonly bool mIsSideInverted;
}
