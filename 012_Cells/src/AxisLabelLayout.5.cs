/*
 * Computes the lowest and highest values a value axis has to cover for a set of chart series.
 * ComputeAxisRange and ComputeClusteredRange split the series into up to three groups with
 * SplitIntoGroups, run ComputeGroupRange on each group and merge the results. ComputeGroupRange
 * picks a rule from the group's first series: running sums across series, sums divided by absolute
 * totals, waterfall running totals, error-bar extents, histogram bins or smooth-curve overshoot.
 * After merging, the axis's own values replace an end when aayi() or aayh() reports false. Group
 * lists are sorted in place, and some paths write values back into the axis.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;

/// <summary>
/// 一些与图表Axis相关的方法
/// </summary>
internal partial struct AxisLabelLayout
{
    /// <summary>
    /// 获取串组中各串数据点个数的最大值
    /// </summary>
    /// <param name="seriesList">图表串集合</param>
    /// <returns>最大数据点个数</returns>
    internal static int MaxPointCount(IList seriesList)
    {
        // Stays 0 for an empty list. The result is the number of point indexes the stacking loops
        // in ComputeGroupRange walk, and those loops check each point for null, so shorter series
        // are simply absent at the higher indexes.
        int max = 0;
        for (int i = 0; i < seriesList.Count; i++)
        {
            // Each item is cast to Series, so the list must hold only Series objects.
            int len = ((Series)seriesList[i]).knl().Count;
            if (len > max)
                max = len;
        }
        return max;
    }

    /// <summary>
    /// 是否需要切换到2D的Scatter
    /// </summary>
    internal static bool ContainsBothChartKinds(SeriesCollection seriesList)
    {
        // Returns true only when the collection has at least one Scatter series and at least one
        // Bubble series, judged by each series' knr(). An empty collection, or one with only one
        // of the two kinds, gives false.
        bool rst = true;
        int iLoop = default(int);
        int iLoopT = default(int);

        //have value and bubble?
        ChartType2[] chartValues = new ChartType2[2] { ChartType2.Scatter, ChartType2.Bubble };
        bool[] bStates = new bool[chartValues.Length];
        for (iLoop = 0; iLoop < bStates.Length; iLoop++)
            bStates[iLoop] = false;
        for (int j = 0; j < seriesList.Count; j++)
        {
            // Each series marks at most one slot, the entry in chartValues that equals its kind;
            // the break stops the scan once that entry is found.
            ChartType2 type = seriesList.aeyn(j).knr();
            for (iLoop = 0; iLoop < chartValues.Length; iLoop++)
            {
                if (chartValues[iLoop] == type)
                {
                    bStates[iLoop] = true;
                    break;
                }
            }
        }
        //find invalid chart type
        for (iLoopT = 0; iLoopT < bStates.Length; iLoopT++)
        {
            // Any slot still false means that kind never appeared, so the result turns false.
            if (!bStates[iLoopT])
            {
                rst = false;//not found
                break;
            }
        }
        return rst;
    }

    /// <summary>
    /// 获取Axis上下限
    /// </summary>
    /// <param name="charts">图表集合</param>
    /// <param name="minValue">下限</param>
    /// <param name="maxValue">上限</param>
    /// <param name="axis">轴</param>
    /// <returns>是否有数据串归属于此轴</returns>
    internal static bool ComputeAxisRange(IList charts, out double minValue, out double maxValue, ValueAxis axis)
    {
        // SplitIntoGroups reads charts[0] unconditionally, so charts must hold at least one
        // series.
        IList glist = SplitIntoGroups(charts);

        minValue = 0.0;
        maxValue = 0.0;

        // empty counts the leading groups whose ComputeGroupRange flag was false. While i equals
        // empty, the current group is the first candidate, and the first group with a true flag
        // seeds minValue and maxValue instead of being merged into the initial zeros.
        int empty = 0;
        for (int i = 0; i < glist.Count; i++)
        {
            double min;
            double max;
            // group
            bool flag = ComputeGroupRange((ArrayList)glist[i], out min, out max, axis, glist.Count);

            if (i == empty)
            {
                if (!flag)
                {
                    ++empty;
                    continue;
                }
            }

            // Once a group has seeded the range, every later group is merged in, including groups
            // whose flag was false, and their min and max can still be the zeros ComputeGroupRange
            // starts with. For example, flags false, true, false skip group 0, seed from group 1
            // and merge group 2.
            if (i == empty)
            {
                minValue = min;
                maxValue = max;
            }
            else
            {
                if (min < minValue)
                    minValue = min;
                if (max > maxValue)
                    maxValue = max;
            }
        }

        // Reached only when no group had a true flag and exactly one of aayi() and aayh() is true.
        if (empty == glist.Count && axis.aayi() != axis.aayh())
        {//有且只有一个manual
            // With aayi() false, aayh() true and aaxl() false, only minValue is taken from aaya().
            // maxValue stays 0, and the early return skips the zero-inclusion step below.
            if (!axis.aayi() && axis.aayh() && !axis.aaxl())
            {
                //min交叉
                minValue = axis.aaya();

                return AllSeriesAllowFlagA(charts);
            }

            // Otherwise the range falls back to 0..1 and one value is written back to the axis. If
            // aayi() is false, aaxb receives 1 or 0 depending on aaxl(). If aayh() is false, aawy
            // receives aaxm() or 1.
            minValue = 0;
            maxValue = 1;
            if (!axis.aayi())
                axis.aaxb(axis.aaxl() ? 1 : 0);
            if (!axis.aayh())
                axis.aawy(axis.aaxl() ? axis.aaxm() : 1);
        }
        else
        {
            // When aayi() is false, the computed minimum is replaced by the axis's aaya(). It is
            // passed through aaxq when aaxl() is true, so it matches the aaxq-mapped values
            // ComputeGroupRange returns in that case. The maximum follows the same rule with
            // aayh() and aaxw().
            if (!axis.aayi())
            {
                minValue = axis.aaxl() ? axis.aaxq(axis.aaya()) : axis.aaya();
            }
            if (!axis.aayh())
            {
                maxValue = axis.aaxl() ? axis.aaxq(axis.aaxw()) : axis.aaxw();
            }
        }
        // When bwot is set, zero is pulled into the range: 3..8 becomes 0..8, and -5..-2 becomes
        // -5..0.
        if (axis.bxru().adfm().bwot != null)
        {
            if (minValue > 0)
                minValue = 0;
            if (maxValue < 0)
                maxValue = 0;
        }
        return AllSeriesAllowFlagA(charts);
    }

    /// <summary>
    /// Each series ends up in exactly one group, and input order is kept. The first group holds the
    /// series whose kml accepts charts[0]'s knr(). The second holds the leftovers whose kml accepts
    /// the first leftover's knr(). Everything still left forms one mixed last group. Empty groups
    /// are not added, so a non-empty input gives one to three lists.
    /// </summary>
    static IList SplitIntoGroups(IList charts)
    {
        Series first = (Series)charts[0];
        ArrayList lastList = new ArrayList();
        ArrayList middles = new ArrayList();
        ArrayList firsts = new ArrayList();

        foreach (Series item in charts)
        {
            if (item.kml(first.knr()))
            {
                firsts.Add(item);
            }
            else
            {
                middles.Add(item);
            }
        }

        if (firsts.Count > 0)
            lastList.Add(firsts);
        // g is declared outside the if so the Count check below also works when there were no
        // leftovers.
        ArrayList g = new ArrayList();
        if (middles.Count > 0)
        {
            // The first leftover decides the second group; leftovers that kml rejects go back into
            // middles and become the last group.
            first = (Series)middles[0];
            ArrayList lasts = new ArrayList();
            lasts.AddRange(middles);
            middles.Clear();
            foreach (Series item in lasts)
            {
                if (item.kml(first.knr()))
                {
                    g.Add(item);
                }
                else
                {
                    middles.Add(item);
                }
            }
        }
        if (g.Count > 0)
            lastList.Add(g);

        if (middles.Count > 0)//将特殊类型图表的group添加到最后
            lastList.Add(middles);
        return lastList;
    }

    /// <summary>
    /// The return flag b tells whether the group had data. min and max start at 0, so any branch
    /// that only widens them keeps zero inside the range.
    /// </summary>
    static bool ComputeGroupRange(ArrayList charts, out double min, out double max, ValueAxis axis, int groupCount)
    {
        // ElementComparer reorders the caller's list in place, so it decides both the stacking
        // order and which series is charts[0].
        charts.Sort(new ElementComparer());
        bool b = false;
        min = 0;
        max = 0;

        // The first series after sorting decides the rule for the whole group: kpi() first, then
        // kpl(), otherwise the per-point branch at the end.
        Series type = (Series)charts[0];
        if (type.kpi())
        {
            // Without aaxl(), values come from GetOpacity(). The aaxl() branch below repeats the
            // same logic with GetDefaultValue() and maps the results through aaxq.
            if (!axis.aaxl())
            {
                if (type.kpk() || type.kpj())//stacked100
                {
                    #region
                    // For each point index, values are added across the series in group order, and
                    // every running sum counts toward min and max. Values 2, -3 and 4 at one index
                    // give sums 2, -1 and 3, so that index contributes -1 and 3. The first non-kpi
                    // series stops the sum for that index, and null or GetIsReadOnly() points are
                    // skipped.
                    int iMaxSerieCount = MaxPointCount(charts);
                    for (int iSerieCount = 0; iSerieCount < iMaxSerieCount; iSerieCount++)//每个value计算
                    {
                        double tmpValue = 0;
                        for (int iShape = 0; iShape < charts.Count; iShape++)//每个中的一个系列叠加
                        {
                            Series shape = (Series)charts[iShape];//maybe invalid
                            if (!shape.kpi())//not stacked bar
                            {
                                break;
                            }

                            DataPointCollection values = shape.knl();
                            ShapeNode3 value = values.aqjd(iSerieCount);
                            if (value == null)
                                continue;
                            // 不绘图
                            if (value.GetIsReadOnly())
                                continue;

                            double tmp = value.GetOpacity();

                            tmpValue += tmp;
                            if (!b)
                            {
                                // The first included running sum seeds both ends, so this rule
                                // does not force zero into the range.
                                b = true;
                                min = tmpValue;
                                max = tmpValue;
                            }
                            else
                            {
                                if (tmpValue < min)
                                    min = tmpValue;
                                if (tmpValue > max)
                                    max = tmpValue;
                            }
                        }
                    }
                    #endregion

                }
                else
                {
                    // bar is 1 when every nonzero value in the group is positive, 2 when every one
                    // is negative, and 3 otherwise. It decides which end may be seeded from a
                    // single value instead of staying at 0.
                    int bar = GetSignPattern(charts);

                    int iMaxSerieCount = MaxPointCount(charts);
                    // firstValue stays true only until the first non-null value of the whole
                    // group. firstValid resets at each index and lets the first non-null value of
                    // that index adjust the seeded end.
                    bool firstValue = true;
                    for (int iSerieCount = 0; iSerieCount < iMaxSerieCount; iSerieCount++)//每个value计算
                    {
                        double positive = 0;
                        double negative = 0;

                        bool positiveFlag = false;
                        bool negativeFlag = false;

                        bool firstValid = true;

                        for (int iShape = 0; iShape < charts.Count; iShape++)//每个中的一个系列叠加
                        {
                            Series shape = (Series)charts[iShape];//maybe invalid
                            if (!shape.kpi())//not stacked bar
                            {
                                break;
                            }

                            DataPointCollection values = shape.knl();
                            ShapeNode3 value = values.aqjd(iSerieCount);
                            if (value == null)
                                continue;

                            double tmp = value.GetOpacity();

                            // Points with GetIsReadOnly() still count in the sums below, but they
                            // do not make the group count as having data.
                            if (!value.GetIsReadOnly())
                                b = true;

                            // When all values are positive, min starts at the very first value and
                            // can only move down to a smaller first-of-index value. For example,
                            // indexes holding 3,4 and 5,6 give min 3 and max 11, not min 0. bar 2
                            // mirrors this for max.
                            if (firstValue)
                            {
                                firstValue = false;
                                firstValid = false;
                                if (bar == 1)
                                    min = tmp;
                                else if (bar == 2)
                                    max = tmp;
                            }
                            else if (firstValid)
                            {
                                firstValid = false;
                                if (bar == 1 && tmp < min)
                                    min = tmp;
                                else if (bar == 2 && tmp > max)
                                    max = tmp;
                            }

                            #region


                            // Positive and negative values are summed separately, so each index
                            // reaches as far as its positive stack and its negative stack: 3, -2
                            // and 5 give 8 and -2. Zeros fall in neither sum.
                            if (tmp < 0)
                            {
                                negativeFlag = true;
                                negative += tmp;
                            }
                            if (tmp > 0)
                            {
                                positiveFlag = true;
                                positive += tmp;
                            }
                            #endregion
                        }
                        // The flags stop an index without negative values from pulling a
                        // positively seeded min down to 0 through an empty sum, and likewise for
                        // max.
                        if (negativeFlag)
                        {
                            if (negative < min)
                                min = negative;
                        }
                        if (positiveFlag)
                        {
                            if (positive > max)
                                max = positive;
                        }

                    }
                }

            }
            else
            {
                if (type.kpk() || type.kpj())//stacked100
                {
                    #region
                    int iMaxSerieCount = MaxPointCount(charts);
                    for (int iSerieCount = 0; iSerieCount < iMaxSerieCount; iSerieCount++)//每个value计算
                    {
                        double tmpValue = 0;
                        for (int iShape = 0; iShape < charts.Count; iShape++)//每个中的一个系列叠加
                        {
                            Series shape = (Series)charts[iShape];//maybe invalid
                            if (!shape.kpi())//not stacked bar
                            {
                                break;
                            }

                            DataPointCollection values = shape.knl();
                            ShapeNode3 value = values.aqjd(iSerieCount);
                            if (value != null)
                            {
                                if (value.GetIsReadOnly())
                                    continue;

                                double tmp = Convert.ToDouble(value.GetDefaultValue());

                                tmpValue += tmp;
                                if (!b)
                                {
                                    b = true;
                                    min = tmpValue;
                                    max = tmpValue;
                                }
                                else
                                {
                                    if (tmpValue < min)
                                        min = tmpValue;
                                    if (tmpValue > max)
                                        max = tmpValue;
                                }
                            }
                        }
                    }
                    #endregion
                }
                else
                {
                    // Same sign-split stacking as the non-aaxl branch, reading GetDefaultValue()
                    // instead of GetOpacity().
                    int bar = GetSignPattern(charts);
                    int iMaxSerieCount = MaxPointCount(charts);
                    bool firstValue = true;
                    for (int iSerieCount = 0; iSerieCount < iMaxSerieCount; iSerieCount++)//每个value计算
                    {
                        double positive = 0;
                        double negative = 0;

                        bool positiveFlag = false;
                        bool negativeFlag = false;

                        bool firstValid = true;
                        for (int iShape = 0; iShape < charts.Count; iShape++)//每个中的一个系列叠加
                        {
                            Series shape = (Series)charts[iShape];//maybe invalid
                            if (!shape.kpi())//not stacked bar
                            {
                                break;
                            }

                            DataPointCollection values = shape.knl();
                            ShapeNode3 value = values.aqjd(iSerieCount);
                            if (value != null)
                            {
                                double tmp = Convert.ToDouble(value.GetDefaultValue());

                                if (!value.GetIsReadOnly())
                                    b = true;

                                if (firstValue)
                                {
                                    firstValue = false;
                                    firstValid = false;
                                    if (bar == 1)
                                        min = tmp;
                                    else if (bar == 2)
                                        max = tmp;
                                }
                                else if (firstValid)
                                {
                                    firstValid = false;
                                    if (bar == 1 && tmp < min)
                                        min = tmp;
                                    else if (bar == 2 && tmp > max)
                                        max = tmp;
                                }

                                if (tmp < 0)
                                {
                                    negativeFlag = true;
                                    negative += tmp;
                                }
                                if (tmp > 0)
                                {
                                    positiveFlag = true;
                                    positive += tmp;
                                }
                            }
                        }
                        if (negativeFlag)
                        {
                            if (negative < min)
                                min = negative;
                        }
                        if (positiveFlag)
                        {
                            if (positive > max)
                                max = positive;
                        }

                    }
                }
                // Both ends, from either sub-branch, are mapped through aaxq only after all sums
                // are taken, so the sums are formed on the unmapped values.
                min = axis.aaxq(min);
                max = axis.aaxq(max);
            }
        }
        else if (type.kpl())//Pie
        {
            // A group led by a kpl() series always reports data, even when every value is missing.
            b = true;


            // For each index, the running sum across series is tracked. Its lowest point below
            // zero and its highest point above zero are divided by the index's sum of absolute
            // values. Values 2, -3 and 4 give running sums 2, -1 and 3 with total 9, so the index
            // contributes about -0.111 and 0.333. Indexes that are all zero or missing fail the
            // flu check.
            if (type.kpm())
            {

                int iMaxSerieCount = MaxPointCount(charts);
                for (int iSerieCount = 0; iSerieCount < iMaxSerieCount; iSerieCount++)//每个value计算
                {
                    double all = 0;
                    double flu = 0;

                    double negativeT = 0;
                    double positiveT = 0;
                    for (int iShape = 0; iShape < charts.Count; iShape++)//每个中的一个系列叠加
                    {
                        Series shape = (Series)charts[iShape];//maybe invalid
                        if (!shape.kpl())//not stacked bar
                        {
                            break;
                        }

                        DataPointCollection values = shape.knl();
                        ShapeNode3 value = values.aqjd(iSerieCount);
                        if (value != null)
                        {
                            double tmp = value.GetOpacity();

                            all += tmp;
                            flu += System.Math.Abs(tmp);
                            if (all < negativeT)
                                negativeT = all;
                            if (all > positiveT)
                                positiveT = all;
                        }
                    }
                    if (flu != 0)
                    {
                        double tmp = negativeT / flu;
                        if (tmp < min)
                            min = tmp;
                        tmp = positiveT / flu;
                        if (tmp > max)
                            max = tmp;
                    }
                }
            }
            else if (type.kpn())
            {
                // Besides each index's negative and positive shares, this rule tracks the first
                // series' share, firstData / flu. lastn keeps the negative share closest to zero,
                // and lastp keeps the smallest positive share.
                int iMaxSerieCount = MaxPointCount(charts);

                double negative = 0;
                double positive = 0;

                // needSetNeg and needSetPos stay true until some index has a nonzero negative or
                // positive share. Afterwards they tell whether the group had only positive, only
                // negative, or mixed values.
                bool needSetNeg = true;
                bool needSetPos = true;

                double lastp = 0;
                double lastn = 0;

                bool nfirstdd = true;
                bool pfirstdd = true;

                for (int iSerieCount = 0; iSerieCount < iMaxSerieCount; iSerieCount++)//每个value计算
                {
                    double flu = 0;

                    double negativeT = 0;
                    double positiveT = 0;
                    double firstData = 0;
                    for (int iShape = 0; iShape < charts.Count; iShape++)//每个中的一个系列叠加
                    {
                        Series shape = (Series)charts[iShape];//maybe invalid
                        if (!shape.kpl())//not stacked bar
                        {
                            break;
                        }

                        DataPointCollection values = shape.knl();
                        ShapeNode3 value = values.aqjd(iSerieCount);
                        if (value != null)
                        {
                            double tmpOrign = value.GetOpacity();

                            if (iShape == 0)
                                firstData = tmpOrign;

                            flu += System.Math.Abs(tmpOrign);
                            if (tmpOrign < 0)
                                negativeT += tmpOrign;
                            if (tmpOrign > 0)
                                positiveT += tmpOrign;

                        }

                        // The first series' share is taken at the last series of the index, even
                        // when that last point is null. If a non-kpl series breaks the loop
                        // earlier, the index gives no share. When every value is zero or missing,
                        // 0 / 0 is NaN, which fails both tests below and is ignored.
                        if (iShape == charts.Count - 1)
                        {
                            double tmpp = firstData / flu;

                            if (tmpp < 0)
                            {
                                if (nfirstdd)
                                {
                                    lastn = tmpp;
                                    nfirstdd = false;
                                }
                                else if (tmpp > lastn)
                                    lastn = tmpp;
                            }
                            if (tmpp > 0)
                            {
                                if (pfirstdd)
                                {
                                    lastp = tmpp;
                                    pfirstdd = false;
                                }
                                else if (tmpp < lastp)
                                    lastp = tmpp;
                            }
                        }
                    }

                    if (flu != 0)
                    {
                        double tmp = negativeT / flu;


                        // A zero share does not seed negative, so an index with no negatives
                        // cannot pin the value at 0 before a real negative share is seen.
                        if (needSetNeg && tmp != 0)
                        {
                            negative = tmp;
                            needSetNeg = false;
                        }
                        else
                        {
                            if (tmp < negative)
                                negative = tmp;
                        }

                        tmp = positiveT / flu;

                        if (needSetPos && tmp != 0)
                        {
                            positive = tmp;
                            needSetPos = false;
                        }
                        else
                        {
                            if (tmp > positive)
                                positive = tmp;
                        }
                    }
                }
                // With only positive shares, the range runs from the smallest first-series share
                // to the largest positive share. Indexes 1,3 and 2,2 give first-series shares 0.25
                // and 0.5 and positive shares 1 and 1, so min is 0.25 and max is 1. With a single
                // group and both aayh() and aayi() true, max is also written to the axis through
                // aawy.
                if (!needSetPos && needSetNeg)
                {
                    max = positive;
                    min = lastp;

                    if (groupCount == 1 && axis.aayh() && axis.aayi())
                        axis.aawy(max);

                }
                else if (needSetPos && !needSetNeg)
                {
                    // With only negative shares the rule is mirrored: lastn becomes the maximum
                    // and the lowest negative share the minimum, and the minimum is written
                    // through aaxb under the same condition.
                    max = lastn;
                    min = negative;

                    if (groupCount == 1 && axis.aayh() && axis.aayi())
                        axis.aaxb(min);
                }
                else
                {
                    // Mixed signs, or no nonzero share at all, keep the plain extremes, which are
                    // 0 when nothing was seen.
                    max = positive;
                    min = negative;
                }
            }
            else
            {
                // Each index contributes its summed negatives and summed positives, each divided
                // by the index's absolute total: 2, -3 and 4 give -3/9 and 6/9. min and max start
                // at 0, so this range always contains zero.
                int iMaxSerieCount = MaxPointCount(charts);

                for (int iSerieCount = 0; iSerieCount < iMaxSerieCount; iSerieCount++)//每个value计算
                {
                    double flu = 0;

                    double negativeT = 0;
                    double positiveT = 0;
                    for (int iShape = 0; iShape < charts.Count; iShape++)//每个中的一个系列叠加
                    {
                        Series shape = (Series)charts[iShape];//maybe invalid
                        if (!shape.kpl())//not stacked bar
                        {
                            break;
                        }


                        DataPointCollection values = shape.knl();
                        ShapeNode3 value = values.aqjd(iSerieCount);
                        if (value != null)
                        {
                            double tmpOrign = value.GetOpacity();
                            flu += System.Math.Abs(tmpOrign);

                            if (tmpOrign < 0)
                                negativeT += tmpOrign;
                            if (tmpOrign > 0)
                                positiveT += tmpOrign;
                        }
                    }

                    if (flu != 0)
                    {
                        double tmp = negativeT / flu;
                        if (tmp < min)
                            min = tmp;
                        tmp = positiveT / flu;
                        if (tmp > max)
                            max = tmp;
                    }
                }
            }
        }
        else
        {
            #region
            // first is shared by all series of the group, so only the first usable point of the
            // whole group seeds the range; later series only widen it.
            bool first = true;
            ChartType2[] fillTypes = new ChartType2[] { ChartType2.SmoothLine, ChartType2.SmoothLineMarkers };
            for (int i = 0; i < charts.Count; i++)
            {
                Series shape = (Series)charts[i];
                DataPointCollection values = shape.knl();
                double fillTmp = 0;
                // The smooth-curve check below runs only for series whose knn() is true and whose
                // kind kmj accepts from fillTypes.
                bool firstFillTmp = shape.knn() && shape.kmj(fillTypes);
                ArrayList fillTmps = new ArrayList();
                bool showErrorBars = false;
                // Error bars are considered only when kmp() returns a label whose rwe() is not
                // None.
                DataLabel errorLabel = shape.kmp();
                if (errorLabel != null && errorLabel.rwe() != LabelMode2.None)
                    showErrorBars = true;
                for (int iNumber = 0; iNumber < values.Count; iNumber++)
                {
                    // Points with GetIsReadOnly() are skipped entirely. Points with GetIsEnabled()
                    // mark the group as having data but add nothing to the range.
                    if (values[iNumber] != null && values[iNumber].GetIsReadOnly())//no data
                        continue;

                    if (values[iNumber] != null && values[iNumber].GetIsEnabled())//error
                    {
                        b = true;
                        continue;
                    }
                    // A null point or a NaN value counts as 0, so it can still stretch the range
                    // to zero.
                    double tmp = values[iNumber] == null || double.IsNaN(values[iNumber].GetOpacity()) ? 0 : values[iNumber].GetOpacity();

                    // For Waterfall, each value is replaced by a running total that restarts at
                    // any point with GetIsMarked(). Values 5, 3, marked 10 and -2 become 5, 8, 10
                    // and 8.
                    if (axis.bxru().addw() == ChartType2.Waterfall)
                    {
                        if (values[iNumber] != null && values[iNumber].GetIsMarked())
                            fillTmp = tmp;
                        else
                            fillTmp += tmp;
                        tmp = fillTmp;
                    }

                    // Stored after the waterfall step, so the curve check below sees the same
                    // values that set min and max.
                    if (firstFillTmp)//填充，需要后续用index
                        fillTmps.Add(tmp);

                    if (first)
                    {
                        // min is still its initial 0 here, so the first waterfall value seeds the
                        // range together with zero: 8 gives 0..8 and -4 gives -4..0.
                        if (axis.bxru().addw() == ChartType2.Waterfall)
                        {
                            if (min >= 0)
                            {
                                if (tmp >= 0)
                                {
                                    min = 0;
                                    max = tmp;
                                }
                                else
                                {
                                    min = tmp;
                                    max = 0;
                                }
                            }
                            else
                            {
                                if (min < 0)
                                {
                                    min = tmp;
                                    max = 0;
                                }

                            }
                        }
                        else
                        {
                            // Outside Waterfall, an end is seeded from the first value only when
                            // aayi() or aayh() is true for it. Otherwise that end keeps 0, and
                            // zero stays in the range.
                            if (axis.aayi())
                                min = tmp;
                            if (axis.aayh())
                                max = tmp;
                        }

                        b = true;
                        first = false;
                    }
                    else
                    {
                        if (tmp < min)
                            min = tmp;
                        if (tmp > max)
                            max = tmp;
                    }

                    // Error-bar extents use the raw GetOpacity() value, not the waterfall total.
                    // ComputeErrorRange fills tmpDFixUp and tmpDFixDown. The upper end adds
                    // tmpDFixDown, the lower end subtracts tmpDFixUp, and rwe() decides whether
                    // one end or both are widened.
                    if (showErrorBars && values[iNumber] != null && !values[iNumber].GetIsEnabled())
                    {
                        double tmpDFixUp = 0, tmpDFixDown = 0;
                        double tmpUp = 0, tmpDown = 0;
                        ErrorBarRenderer.ComputeErrorRange(shape.kmm().addo(), errorLabel, values[iNumber].GetOpacity(), iNumber, values, values.Count, ref tmpDFixUp, ref tmpDFixDown);

                        if (errorLabel.rwe() == LabelMode2.Both)//双向
                        {
                            tmpUp = values[iNumber].GetOpacity() + tmpDFixDown;
                            tmpDown = values[iNumber].GetOpacity() - tmpDFixUp;
                            if (tmpDown < min)
                                min = tmpDown;

                            if (tmpUp > max)
                                max = tmpUp;
                        }
                        else if (errorLabel.rwe() == LabelMode2.Minus)//向下
                        {
                            tmpDown = values[iNumber].GetOpacity() - tmpDFixUp;
                            if (tmpDown < min)
                                min = tmpDown;
                        }
                        else if (errorLabel.rwe() == LabelMode2.Plus)//向上
                        {
                            tmpUp = values[iNumber].GetOpacity() + tmpDFixDown;
                            if (tmpUp > max)
                                max = tmpUp;
                        }
                    }
                }

                // Tested once per series but keyed on the group's first series. When it holds, the
                // bins are built from the range collected so far and this series' points. The
                // range then becomes the histogram's minCount..maxCount, and the Histogram is
                // stored in axis.bxru().adas.
                if (ShouldShowDataLabels(type))
                {
                    Histogram m = BuildHistogramBins(min, max, values);

                    //更改max与min
                    min = m.minCount;
                    max = m.maxCount;
                    axis.bxru().adas = m;
                }

                // With more than two stored values, the series is traced as a spline through
                // (index, value) with GraphicsPath.AddCurve, which can dip below its lowest point.
                // min is then lowered slightly so the dip is not cut off.
                if (firstFillTmp && fillTmps.Count > 2)//对象分隔度估算
                {
                    GraphicsPath path = new GraphicsPath();
                    try
                    {
                        double[] valuesd = CollectionFactory2.befw(fillTmps);

                        PointF[] points = new PointF[valuesd.Length];
                        int countDown = 0;
                        int minPos = 0, maxPos = 0;
                        // Only points exactly equal to min are counted, and the last one's index
                        // is kept. If min came from another series, from error bars or from
                        // histogram bins, no point may match, and nothing changes.
                        for (int j = 0; j < points.Length; j++)
                        {
                            points[j] = new PointF(j, (float)valuesd[j]);
                            if (min == valuesd[j])
                            {
                                countDown++;
                                minPos = j;
                            }
                            else if (max == valuesd[j])
                                maxPos++;
                        }

                        if (countDown > 0)
                        {
                            path.AddCurve(points);

                            RectangleF bound1 = ImageTextHelper.GetPathBounds(path);

                            // bound1.Y below min means the curve overshoots under the lowest
                            // value.
                            if (bound1.Y < min)
                            {

                                #region


                                // With a single lowest point, a trial curve is drawn with that
                                // point's lower neighbour also moved to min; at either end the
                                // only neighbour is used. bound2 gives that curve's lowest y, and
                                // the ratio of the two overshoots decides whether min moves.
                                if (countDown == 1)
                                {
                                    if (minPos == 0)
                                        minPos = 1;
                                    else if (minPos == valuesd.Length - 1)
                                        minPos--;
                                    else
                                    {
                                        if (valuesd[minPos - 1] < valuesd[minPos + 1])
                                            minPos = minPos - 1;
                                        else
                                            minPos = minPos + 1;
                                    }

                                    points[minPos].Y = (float)min;

                                    path.Reset();
                                    path.AddCurve(points);
                                    RectangleF bound2 = ImageTextHelper.GetPathBounds(path);

                                    // bound1.Y - min is negative, so min moves down by one
                                    // hundredth of the overshoot: min 10 with bound1.Y 8 gives
                                    // 9.98. The continue only ends this series' iteration, and the
                                    // finally block still disposes the path.
                                    if ((bound1.Y - min) / (bound2.Y - min) > 0.33)
                                    {
                                        min = min + (bound1.Y - min) / 100;
                                        continue;
                                    }
                                }
                                else
                                {
                                    // When several points sit at the minimum, min drops by one
                                    // hundredth of the overshoot without a trial curve.
                                    min = min + (bound1.Y - min) / 100;
                                }
                                #endregion

                            }
                        }
                    }
                    finally
                    {
                        path.Dispose();
                    }
                }
            }
            #endregion
        }
        return b;
    }

    /// <summary>
    /// True only when the series' kmm().addw() is Histogram or Pareto, kni()'s GetPrimaryAxis() is
    /// not ByCategory, and IsPinned() is true; every other case gives false.
    /// </summary>
    private static bool ShouldShowDataLabels(Series shape)
    {
        bool b = false;
        RenderSettings er = shape.kni();
        if (shape.kmm().addw() == ChartType2.Histogram || shape.kmm().addw() == ChartType2.Pareto)
        {
            if (er.GetPrimaryAxis() == PrimaryAxis.ByCategory)
                return false;
            if (er.IsPinned())
                b = true;
        }
        return b;
    }

    /// <summary>
    /// The Histogram constructor supplies binCount, an integer binWidth and the arrays. Each array
    /// must hold at least binCount entries, since every bin is written by index. Bin k starts at
    /// minValue + binWidth * k.
    /// </summary>
    private static Histogram BuildHistogramBins(double minValue, double maxValue, DataPointCollection values)
    {
        int ilop, jLoop, tjlop;
        Histogram chartError = new Histogram(minValue, maxValue, values, values.aqjd().kni());

        int groupSpan = chartError.binCount;

        int uSpace = chartError.binWidth;

        string[] texts = chartError.labels;
        int[] textCounts = chartError.counts;
        double[] groupValues = chartError.values;
        for (tjlop = 0; tjlop < groupSpan; tjlop++)
        {
            texts[tjlop] = string.Empty;
            textCounts[tjlop] = 0;
            double uTmp = minValue + uSpace * tjlop;
            groupValues[tjlop] = uTmp;

            string low = string.Empty;
            // The first bin's label uses a different pooled format string from the others; both
            // receive the bin's start and end.
            if (tjlop == 0)
            {
                low = string.Format(StringPool.Lookup(-188058572), uTmp, (uTmp + uSpace));
            }
            else
            {
                low = string.Format(StringPool.Lookup(-188058617), uTmp, uTmp + uSpace);
            }
            texts[tjlop] = low;
        }

        // Read-only and GetIsEnabled() points are skipped as in the range code, and null or NaN
        // points count as 0.
        for (ilop = 0; ilop < values.Count; ilop++)
        {
            // 不绘图
            if (values[ilop] != null && values[ilop].GetIsReadOnly())
                continue;

            if (values[ilop] != null && values[ilop].GetIsEnabled())//error data
                continue;

            double tmpOrigin = values[ilop] == null || double.IsNaN(values[ilop].GetOpacity()) ? 0 : values[ilop].GetOpacity();

            // Bin 0 includes both edges, while later bins exclude their start, so a boundary value
            // falls in the lower bin. With minValue 0 and width 10, 10 goes to bin 0 and 10.5 to
            // bin 1, and a value above the last bin's end is not counted.
            for (jLoop = 0; jLoop < groupSpan; jLoop++)
            {
                if (jLoop == 0)
                {
                    if (groupValues[jLoop] <= tmpOrigin && tmpOrigin <= (groupValues[jLoop] + uSpace))
                    {
                        textCounts[jLoop]++;
                        break;
                    }
                }
                else
                {
                    if (groupValues[jLoop] < tmpOrigin && tmpOrigin <= (groupValues[jLoop] + uSpace))
                    {
                        textCounts[jLoop]++;
                        break;
                    }
                }
            }
        }
        // ComputeExtremes runs after all counting; the caller then reads minCount and maxCount
        // from the result.
        chartError.ComputeExtremes();

        return chartError;
    }

    /// <summary>
    /// Scans every non-null point of every series by GetOpacity(), read-only ones included, and
    /// ignores zeros. Returns 1 for positives only, 2 for negatives only, and 3 for both signs or
    /// when no nonzero value exists.
    /// </summary>
    internal static int GetSignPattern(ArrayList charts)
    {
        int iShape, iNumber;
        bool posFirst = false;
        bool negFirst = false;
        for (iShape = 0; iShape < charts.Count; iShape++)
        {
            DataPointCollection values = ((Series)charts[iShape]).knl();
            for (iNumber = 0; iNumber < values.Count; iNumber++)
            {
                if (values[iNumber] != null)
                {
                    double tmp = values[iNumber].GetOpacity();

                    if (tmp > 0)
                    {
                        posFirst = true;
                    }
                    else if (tmp < 0)
                    {
                        negFirst = true;
                    }
                }
            }
        }

        if (posFirst && !negFirst)
            return 1;
        if (!posFirst && negFirst)
            return 2;
        return 3;
    }

    /// <summary>
    /// For each series, takes the lowest and highest GetScale() over non-null points whose
    /// GetIsReadOnly2() is false. It then widens them by the largest GetHeight() below and the
    /// largest GetWeight() above among knp() elements whose renderer's aedk() is true, and merges
    /// the results across series.
    /// </summary>
    private static bool ComputeStackedRange(IList charts, out double minValue, out double maxValue, ValueAxis axis)
    {
        minValue = Double.MaxValue;
        maxValue = Double.MinValue;
        double uLow = 0, uHigh = 0;
        bool flag = true;
        for (int iGroup = 0; iGroup < charts.Count; iGroup++)
        {
            Series group = (Series)charts[iGroup];
            DataPointCollection values = group.knl();
            // The sentinels remain only for a series without usable points; if they survive to the
            // end, the checks after the loop turn them into 0.
            uLow = Double.MaxValue;
            uHigh = Double.MinValue;
            bool first = true;
            for (int iNumber = 0; iNumber < values.Count; iNumber++)
            {
                if (values[iNumber] != null && !values[iNumber].GetIsReadOnly2())
                {
                    double tmpUp = values[iNumber].GetScale();
                    // The first usable point seeds both ends; the comparisons after it then leave
                    // that point's bounds unchanged.
                    if (first)
                    {
                        uLow = tmpUp;
                        uHigh = tmpUp;
                        first = false;
                    }

                    if (tmpUp < uLow)
                        uLow = tmpUp;
                    if (tmpUp > uHigh)
                        uHigh = tmpUp;
                }
            }
            double upWidth = 0;
            double downWidth = 0;
            for (int iUBar = 0; iUBar < group.knp().Count; iUBar++)
            {
                PositionedElement errorbars = group.knp().bolj(iUBar);
                if (errorbars.FetchRenderer().aedk())
                {
                    if (errorbars.GetWeight() > upWidth)
                        upWidth = errorbars.GetWeight();
                    if (errorbars.GetHeight() > downWidth)
                        downWidth = errorbars.GetHeight();
                }
            }
            uLow = uLow - downWidth;
            uHigh = uHigh + upWidth;

            // The first series always seeds the result, even with no usable points; later series
            // only widen it.
            if (flag)
            {
                minValue = uLow;
                maxValue = uHigh;
                flag = false;
            }
            if (uLow < minValue)
                minValue = uLow;
            if (uHigh > maxValue)
                maxValue = uHigh;
        }

        if (minValue == Double.MaxValue)
            minValue = 0;
        if (maxValue == Double.MinValue)
            maxValue = 0;

        // Same axis overrides as ComputeAxisRange; the result flag uses koy() through
        // AllSeriesAllowFlagB.
        if (!axis.aayi())
        {
            minValue = axis.aaxl() ? axis.aaxq(axis.aaya()) : axis.aaya();
        }
        if (!axis.aayh())
        {
            maxValue = axis.aaxl() ? axis.aaxq(axis.aaxw()) : axis.aaxw();
        }
        return AllSeriesAllowFlagB(charts);
    }


    /// <summary>
    /// Keeps the integer part of |value| and replaces the rest, read as hundredths plus the
    /// fractional remainder, with a rounder figure from the table, then restores the sign. For
    /// 1.25, left is 125 and right is 25 + 0.25 = 25.25, which maps to 20, so the result is 1 + 0.2
    /// = 1.2. A rest of 96 or more, or 4 or less, is kept unchanged.
    /// </summary>
    static double NiceAxisStep(double value)
    {
        double tmpAll = 0;
        double minvalue = Math.Abs(value);
        double left = 100 * minvalue;
        double right = 100 * minvalue % 100 + (minvalue - (int)minvalue);
        tmpAll = right;
        if (tmpAll >= 96)
            tmpAll = right;
        else if (tmpAll >= 58 && tmpAll < 96)
            tmpAll = 90;
        else if (tmpAll > 38)
            tmpAll = 50;
        else if (tmpAll > 28)
            tmpAll = 30;
        else if (tmpAll > 19.5)
            tmpAll = 20;
        else if (tmpAll > 9.5)
            tmpAll = 10;
        else if (tmpAll > 5.71)
            tmpAll = 9;
        else if (tmpAll > 4)
            tmpAll = 5;
        // (int)left / 100 is integer division, so only whole units of |value| survive before
        // tmpAll / 100 is added; value 0 yields 0.
        return (((int)left / 100 + tmpAll / 100)) * (value > 0 ? 1 : -1);
    }

    /// <summary>
    /// False when either list is empty. Otherwise the first series of each list is compared by
    /// kpb(): both must be in the Scatter family, both in the Bar family, or both Radar, and any
    /// other first kind gives false. Even then, the result is false when both addo() and addq()
    /// report aaxp().
    /// </summary>
    static bool AreKindsCompatible(ChartArea area, IList firstCharts, IList secondCharts)
    {
        if (secondCharts.Count <= 0)
            return false;
        if (firstCharts.Count <= 0)
            return false;
        ValueAxis lef = area.addo();
        ValueAxis xAxis = area.addq();

        Series c1 = (Series)firstCharts[0];
        Series c2 = (Series)secondCharts[0];

        if (c1.kpb() == ChartType2.Scatter
            || c1.kpb() == ChartType2.ScatterLines
            || c1.kpb() == ChartType2.ScatterSmooth
            || c1.kpb() == ChartType2.ScatterMarkers)
        {
            if (c2.kpb() != ChartType2.Scatter
                && c2.kpb() != ChartType2.ScatterLines
                && c2.kpb() != ChartType2.ScatterSmooth
                && c2.kpb() != ChartType2.ScatterMarkers)
                return false;
        }
        else if (c1.kpb() == ChartType2.Bar
            || c1.kpb() == ChartType2.BarStacked
            || c1.kpb() == ChartType2.BarPercentStacked)
        {
            if (c2.kpb() != ChartType2.Bar
                && c2.kpb() != ChartType2.BarStacked
                && c2.kpb() != ChartType2.BarPercentStacked)
                return false;
        }
        else if (c1.kpb() == ChartType2.Radar)
        {
            if (c2.kpb() != ChartType2.Radar)
                return false;
        }
        else
            return false;

        if (lef.aaxp() && xAxis.aaxp())
            return false;
        return true;
    }

    /// <summary>
    /// Returns addq() only when addo() has aaxp() false and addq() has it true; in every other case
    /// it returns addo().
    /// </summary>
    static ValueAxis PickPrimaryScale(ChartArea area)
    {
        ValueAxis xAxis = area.addo();
        ValueAxis lef = area.addq();
        if (!xAxis.aaxp() && lef.aaxp())
            return lef;
        return xAxis;
    }

    /// <summary>
    /// Makes the opposite choice to PickPrimaryScale under the same test, so the two together hand
    /// out addo() and addq() once each.
    /// </summary>
    static ValueAxis PickSecondaryScale(ChartArea area)
    {
        ValueAxis xAxis = area.addo();
        ValueAxis lef = area.addq();
        if (!xAxis.aaxp() && lef.aaxp())
            return xAxis;
        return lef;
    }

    /// <summary>
    /// Computes a clustered range for each list, keeps the lower minimum and the higher maximum,
    /// then applies the same axis overrides as ComputeAxisRange. Both lists must be non-empty,
    /// since SplitIntoGroups reads their first element, and both are reordered in place. The flag
    /// is true only when every series in both lists passes koz().
    /// </summary>
    internal static bool CombineRanges(IList gList, IList charts,
                                                out double minValue,
                                                out double maxValue,
                                                ValueAxis axis)
    {
        double min1 = 0, max1 = 0;
        ComputeClusteredRange(gList, out min1, out max1, axis);

        double min2 = 0, max2 = 0;
        ComputeClusteredRange(charts, out min2, out max2, axis);

        if (min1 < min2)
        {
            minValue = min1;
        }
        else
        {
            minValue = min2;
        }

        if (max1 < max2)
        {
            maxValue = max2;
        }
        else
        {
            maxValue = max1;
        }

        if (!axis.aayi())
        {
            minValue = axis.aaxl() ? axis.aaxq(axis.aaya()) : axis.aaya();
        }
        if (!axis.aayh())
        {
            maxValue = axis.aaxl() ? axis.aaxq(axis.aaxw()) : axis.aaxw();
        }

        return AllSeriesAllowFlagA(gList) && AllSeriesAllowFlagA(charts);
    }

    /// <summary>
    /// Unlike ComputeAxisRange, group 0 seeds the range even when it has no data, the flags from
    /// ComputeGroupRange are dropped, and no axis overrides or zero inclusion are applied.
    /// </summary>
    internal static void ComputeClusteredRange(IList charts, out double minValue, out double maxValue, ValueAxis axis)
    {
        IList glist = SplitIntoGroups(charts);

        minValue = 0.0;
        maxValue = 0.0;


        for (int i = 0; i < glist.Count; i++)
        {
            double min;
            double max;
            // group
            ComputeGroupRange((ArrayList)glist[i], out min, out max, axis, glist.Count);

            if (i == 0)
            {
                minValue = min;
                maxValue = max;
            }
            else
            {
                if (min < minValue)
                    minValue = min;
                if (max > maxValue)
                    maxValue = max;
            }
        }
    }

    /// <summary>
    /// Reads each value from to and writes it into from: aaur directly, and the rest through aawy,
    /// aaxb, aawv, aawx and aawz, with aawx called with aaxu() and then with aaxz().
    /// </summary>
    private static void CopyScaleState(ValueAxis from, ValueAxis to)
    {
        from.aaur = to.aaur;
        from.aawy(to.aaxw());
        from.aaxb(to.aaya());
        from.aawv(to.aaxv());
        from.aawx(to.aaxu());
        from.aawx(to.aaxz());
        from.aawz(to.aaxy());
    }

    /// <summary>
    /// Copies aaur and the results of aaxw(), aaya(), aaxu() and aaxy() into the same axis's aavb
    /// to aavf fields.
    /// </summary>
    private static void SaveScaleState(ValueAxis axis)
    {
        axis.aavb = axis.aaur;
        axis.aavc = axis.aaxw();
        axis.aavd = axis.aaya();
        axis.aave = axis.aaxu();
        axis.aavf = axis.aaxy();
    }

    /// <summary>
    /// True when every series' koz() is true. It stops at the first false one, and an empty list
    /// gives true.
    /// </summary>
    private static bool AllSeriesAllowFlagA(IList charts)
    {
        bool b = true;
        foreach (Series chart in charts)
        {
            if (!chart.koz())
            {
                b = false;
                break;
            }
        }
        return b;
    }

    /// <summary>
    /// Same as AllSeriesAllowFlagA, but tests koy().
    /// </summary>
    private static bool AllSeriesAllowFlagB(IList charts)
    {
        bool b = true;
        foreach (Series chart in charts)
        {
            if (!chart.koy())
            {
                b = false;
                break;
            }
        }
        return b;
    }

    /// <summary>
    /// Passes every argument on to LayoutValueAxis and adds the kpb() kind of the collection's
    /// first series, read with aeyn(0), as the chart kind.
    /// </summary>
    internal static void RenderSeries(Canvas canvas, ValueAxis axis, double min, double max, bool hasSecond, ArrayList charts, SeriesCollection seriesCollection, Rectangle rec, bool bBar)
    {
        Series chart = seriesCollection.aeyn(0);
        LayoutValueAxis(canvas, axis, min, max, hasSecond, charts, chart.kpb(), rec, bBar, seriesCollection);
    }
}
