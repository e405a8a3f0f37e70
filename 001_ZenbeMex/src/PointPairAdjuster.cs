/*
 * Reads coordinate values in groups of four and passes each group to ctx.bacq().akoj, widened to
 * six numbers. The axis fed by a group's first value alternates from group to group: Primary
 * starts on X and Alternate starts on Y.
 */
using System.Collections.Generic;

internal class PointPairAdjuster : ListVisitorBase
{
    public static readonly PointPairAdjuster Primary = new PointPairAdjuster(true);
    public static readonly PointPairAdjuster Alternate = new PointPairAdjuster(false);

    #region Public Methods

    public override void ProcessList(EvalStack ctx, IList<CoordinateValue> parameters)
    {
        if (ctx.bacq() == null)
            return;

        int i = 0;

        bool useX = this.mUseX;
        // Loops while four values remain. With 9 values the first group leaves i at 4, not
        // Count-1, so startGuideX is 0. The second group leaves i at 8 and takes the ninth value.
        // Fewer than four trailing values are ignored.
        while (i + 3 < parameters.Count)
        {
            double value = parameters[i++].edrc();
            double xStart = useX ? value : 0;
            double yStart = useX ? 0 : value;
            double xEnd = parameters[i++].edrc();
            double yEnd = parameters[i++].edrc();
            double startGuideY = parameters[i++].edrc();

            double startGuideX = (i == parameters.Count - 1) ? parameters[i++].edrc() : 0;
            double endGuideX = useX ? startGuideX : startGuideY;
            double endGuideY = useX ? startGuideY : startGuideX;

            ctx.bacq().akoj(xStart, yStart, xEnd, yEnd, endGuideX, endGuideY);

            useX = !useX;
        }
    }

    #endregion

    #region Private Methods

    private PointPairAdjuster(bool useX)
    {
        mUseX = useX;
    }
    #endregion

    #region Overrides

    protected override int GetMinimumCount()
    {
        return 4;
    }

    #endregion

    private readonly bool mUseX;
}
