/*
 * Builds two path figures at construction, each holding one CurveEvent and attached to the bavk()
 * and bavm() collections, then distributes the elements of an incoming curve's dmlr() between
 * them. Mode 0 appends elements 5, 0 and 1 to the second curve and 3, 4 and 5 to the first, so
 * element 5 lands in both. Mode 1 appends element 1 to each, and any other mode adds nothing.
 */
using ZenbeMex;
using ZenbeMex.Layout;

internal sealed class GroupedItemSet : VisitorBase
{
    private CurveEvent firstCurve;

    private CurveEvent secondCurve;

    internal GroupedItemSet()
    {
        CreateFigures();
    }

    internal override void ApplyItemGrouping(int mode, CurveEvent curve, int index)
    {
        switch (mode)
        {
            case 0:
                secondCurve.dmlr().dkol(curve.dmlr()[5]);
                secondCurve.dmlr().dkol(curve.dmlr()[0]);
                secondCurve.dmlr().dkol(curve.dmlr()[1]);
                firstCurve.dmlr().dkol(curve.dmlr()[3]);
                firstCurve.dmlr().dkol(curve.dmlr()[4]);
                firstCurve.dmlr().dkol(curve.dmlr()[5]);
                break;
            case 1:
                secondCurve.dmlr().dkol(curve.dmlr()[1]);
                firstCurve.dmlr().dkol(curve.dmlr()[1]);
                break;
        }
    }

    private void CreateFigures()
    {
        firstCurve = new CurveEvent();
        PathFigure figure = new PathFigure();
        figure.eqjv().Add(firstCurve);
        bavk().ciov().cmct().Add(figure);
        secondCurve = new CurveEvent();
        figure = new PathFigure();
        figure.eqjv().Add(secondCurve);
        bavm().ciov().cmct().Add(figure);
    }
}
