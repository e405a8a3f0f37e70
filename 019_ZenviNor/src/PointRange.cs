/*
 * Orders two points so that min is the one with the smaller X, and Y decides when CgmPoint.IsSame
 * reports the X values equal. Example: (2,5) and (2,3) give min (2,3). When both coordinates tie,
 * point2 becomes min. Only the constructor sets the fields.
 */
using ZenviNor.FileFormats.Cgm.Classes;

internal struct PointRange
{
    private ZenviNor.FileFormats.Cgm.Classes.CgmPoint min;

    private ZenviNor.FileFormats.Cgm.Classes.CgmPoint max;

    public PointRange(ZenviNor.FileFormats.Cgm.Classes.CgmPoint point1, ZenviNor.FileFormats.Cgm.Classes.CgmPoint point2)
    {
        if (point1.X < point2.X)
        {
            SetMin(point1);
            SetMax(point2);
        }
        else if (ZenviNor.FileFormats.Cgm.Classes.CgmPoint.IsSame(point1.X, point2.X))
        {
            if (point1.Y < point2.Y)
            {
                SetMin(point1);
                SetMax(point2);
            }
            else
            {
                SetMin(point2);
                SetMax(point1);
            }
        }
        else
        {
            SetMin(point2);
            SetMax(point1);
        }
    }

    public ZenviNor.FileFormats.Cgm.Classes.CgmPoint GetMin()
    {
        return min;
    }

    private void SetMin(ZenviNor.FileFormats.Cgm.Classes.CgmPoint stuff)
    {
        min = stuff;
    }

    public ZenviNor.FileFormats.Cgm.Classes.CgmPoint GetMax()
    {
        return max;
    }

    private void SetMax(ZenviNor.FileFormats.Cgm.Classes.CgmPoint stuff)
    {
        max = stuff;
    }
}
