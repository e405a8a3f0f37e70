/// <summary>
/// Classifies integer offsets into four codes by the signs of their components, rotates them by
/// quarter turns, and tests for the code-0 case.
/// </summary>
internal class DirectionClassifier : PrimeFilterBase
{
    public override ClassKind GetCode()
    {
        return ClassKind.Direction;
    }

    protected int ClassifyVector(IntOffset a)
    {
        return ClassifyQuadrant(a.X, a.Y);
    }

    /// <summary>
    /// Sign cases: (1,0) and (1,1) give 2; (0,5) and (-1,1) give 3; (0,-5) and (1,-1) give 1; (0,0)
    /// and (-1,-1) give 0.
    /// </summary>
    protected int ClassifyQuadrant(int a, int b)
    {
        int num = 0;
        if (a == 0)
        {
            if (b == 0)
            {
                num = 0;
            }
            else if (b > 0)
            {
                num = 3;
            }
            else
            {
                num = 1;
            }
        }
        else if (a > 0)
        {
            if (b >= 0)
            {
                num = 2;
            }
            else
            {
                num = 1;
            }
        }
        else if (b <= 0)
        {
            num = 0;
        }
        else
        {
            num = 3;
        }
        return num;
    }

    /// <summary>
    /// Code 1 turns (1,0) into (0,-1), code 2 negates both components, code 3 maps (x,y) to (-y,x);
    /// any other code leaves the offset unchanged.
    /// </summary>
    protected void RotateVector(ref IntOffset a, int b)
    {
        int ascx = a.X;
        int ascy = a.Y;
        switch (b)
        {
            default:
                return;
            case 1:
                a.X = ascy;
                a.Y = -ascx;
                return;
            case 2:
                a.X = -ascx;
                a.Y = -ascy;
                return;
            case 3:
                a.X = -ascy;
                a.Y = ascx;
                return;
        }
    }

    protected bool IsZeroVector(IntOffset a)
    {
        return IsZeroOrNegativeDirection(a.X, a.Y);
    }

    /// <summary>
    /// True exactly when ClassifyQuadrant would return 0: the origin, or a negative first value
    /// with the second at or below zero.
    /// </summary>
    protected bool IsZeroOrNegativeDirection(int a, int b)
    {
        int num = a;
        if (num == 0 && b == 0)
        {
            return true;
        }
        if (a < 0 && b <= 0)
        {
            return true;
        }
        return false;
    }
}
