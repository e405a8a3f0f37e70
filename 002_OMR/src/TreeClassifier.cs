/*
 * Marks each candidate as filled or not with a fixed decision tree over its density, its top
 * position and measures from its layout and style. Every candidate is first reset to unfilled, so
 * it ends up filled only if its path reaches SetIsFilled(true).
 */
using System.Collections.Generic;

internal sealed class TreeClassifier : DecisionTreeBase
{
    public void ApplyDecisionTree(List<MarkCandidate> g)
    {
        for (int index = 0; index < g.Count; index++)
        {
            MarkCandidate mark = g[index];
            mark.SetIsFilled(false);
            // Density at most 0.00089, or a top above 33.5413876 or NaN, leaves the candidate
            // unfilled.
            if (mark.GetDensity() <= 0.00089 || !(mark.GetTop() <= 33.5413876))
            {
                continue;
            }
            if (mark.GetLayout().ffp() <= 0.0087164 && mark.GetLayout().ffd() <= 0.0506293)
            {
                if (mark.GetLayout().ffl() <= -0.0028098)
                {
                    // An ffl between -0.0028307 and -0.0028098 stays unfilled. Lower values are
                    // filled only if ffl is at most -0.0029501 or top is at most 21.4303741.
                    if (mark.GetLayout().ffl() <= -0.0028307)
                    {
                        if (mark.GetLayout().ffl() <= -0.0029501 || mark.GetTop() <= 21.4303741)
                        {
                            mark.SetIsFilled(true);
                        }
                    }
                }
                else
                {
                    mark.SetIsFilled(true);
                }
            }
            else if (mark.GetStyle().epv() <= 0.0003075)
            {
                mark.SetIsFilled(true);
            }
        }
    }
}
