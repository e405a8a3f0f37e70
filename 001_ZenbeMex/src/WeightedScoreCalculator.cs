/*
 * Turns a stage and the progress within it into a cumulative percentage. The five weights sum to
 * roughly 100. Stages before the given one count in full, and the given stage counts by fraction.
 */
using System;

using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Drawing.Ole;
using ZenbeMex.Fields;
using ZenbeMex.Fonts;
using ZenbeMex.Saving;
using ZenbeMex.Xb;
using ZenbeMex.Yk;

internal sealed class WeightedScoreCalculator
{
    private readonly double[] weights;
    private readonly int stageCount;
    private readonly gjm[] stages = new gjm[5] { (gjm)0, (gjm)1, (gjm)2, (gjm)3, (gjm)4 };
    public WeightedScoreCalculator()
    {
        stages = new gjm[5] { (gjm)0, (gjm)1, (gjm)2, (gjm)3, (gjm)4 };
        weights = new double[5] { 55.00000000000001, 25.0, 10.0, 5.0, 5.0 };
        stageCount = stages.Length;
    }

    internal double ComputeScore(gjm stage, double fraction)
    {
        double num = 0.0;
        for (int i = 0; i < stageCount; i++)
        {
            gjm val = stages[i];
            double num2 = weights[i];
            if (val.Equals(stage))
            {
                num += fraction * num2;
                break;
            }
            num += num2;
        }

        // For example, stage 2 with fraction 0.5 gives 55 + 25 + 5 = 85. A stage not in the list
        // adds every weight, and the slightly-over-100 sum is capped here.
        return Math.Min(num, 100.0);
    }
}
